// Plain stand-in for the Unity engine: 2D physics with axis-aligned box colliders, Collider and LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// How AddForce applies a force.
    /// </summary>
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1,
    }

    /// <summary>
    /// A 2D body moved by the physics step: velocity plus gravity times gravityScale.
    /// </summary>
    public sealed class Rigidbody2D : Component
    {
        private float m_mass = 1f;

        public Vector2 velocity { get; set; }

        /// <summary>
        /// Degrees per second around z.
        /// </summary>
        public float angularVelocity { get; set; }

        public float gravityScale { get; set; } = 1f;

        public float mass
        {
            get => m_mass;
            set => m_mass = Math.Max(0.0001f, value);
        }

        public bool isKinematic { get; set; }

        public void AddForce(Vector2 force)
        {
            AddForce(force, ForceMode2D.Force);
        }

        /// <summary>
        /// Changes velocity at once by force / mass (times the fixed step for ForceMode2D.Force).
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (isKinematic)
            {
                return;
            }

            velocity += mode == ForceMode2D.Impulse ? force / m_mass : force / m_mass * Time.fixedDeltaTime;
        }

        /// <summary>
        /// Changes angularVelocity at once by torque / mass times the fixed step.
        /// </summary>
        public void AddTorque(float torque)
        {
            if (isKinematic)
            {
                return;
            }

            angularVelocity += torque / m_mass * Time.fixedDeltaTime;
        }

        internal override void CopyEngineState(Component source)
        {
            var rb = (Rigidbody2D)source;
            velocity = rb.velocity;
            angularVelocity = rb.angularVelocity;
            gravityScale = rb.gravityScale;
            m_mass = rb.m_mass;
            isKinematic = rb.isKinematic;
        }
    }

    /// <summary>
    /// A 2D collider: an axis-aligned box around its transform's position plus offset, scaled by the
    /// absolute lossy scale.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        public Vector2 offset { get; set; }

        /// <summary>
        /// The Rigidbody2D on this object or its nearest parent; null for a static collider.
        /// </summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_parent)
                {
                    var rb = t.m_gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null)
                    {
                        return rb;
                    }
                }

                return null;
            }
        }

        internal virtual Vector2 LocalSize => Vector2.one;

        internal void GetBox(out Vector2 min, out Vector2 max)
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            float sx = Math.Abs(scale.x);
            float sy = Math.Abs(scale.y);
            Vector3 p = t.position;
            Vector2 size = LocalSize;
            var centre = new Vector2(p.x + offset.x * sx, p.y + offset.y * sy);
            var half = new Vector2(size.x * sx * 0.5f, size.y * sy * 0.5f);
            min = centre - half;
            max = centre + half;
        }

        internal override void CopyEngineState(Component source)
        {
            base.CopyEngineState(source);
            var c = (Collider2D)source;
            isTrigger = c.isTrigger;
            offset = c.offset;
        }
    }

    /// <summary>
    /// A box collider of the given size (default 1 x 1).
    /// </summary>
    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2 LocalSize => size;

        internal override void CopyEngineState(Component source)
        {
            base.CopyEngineState(source);
            size = ((BoxCollider2D)source).size;
        }
    }

    /// <summary>
    /// A polygon collider, kept as a box: when added at run time it takes the size of the object's
    /// SpriteRenderer (or 1 x 1).
    /// </summary>
    public sealed class PolygonCollider2D : Collider2D
    {
        private Vector2 m_size = Vector2.one;

        internal override Vector2 LocalSize => m_size;

        internal override void OnAddedAtRunTime()
        {
            var sprite = GetComponent<SpriteRenderer>();
            m_size = sprite != null ? sprite.size : Vector2.one;
        }

        internal override void CopyEngineState(Component source)
        {
            base.CopyEngineState(source);
            m_size = ((PolygonCollider2D)source).m_size;
        }
    }

    /// <summary>
    /// What OnCollisionEnter2D receives: the other side of the contact.
    /// </summary>
    public class Collision2D
    {
        private readonly GameObject m_gameObject;

        internal Collision2D(GameObject other)
        {
            m_gameObject = other;
        }

        /// <summary>
        /// The other side: its Rigidbody2D's GameObject if it has one, else its collider's.
        /// </summary>
        public GameObject gameObject => m_gameObject;
    }

    /// <summary>
    /// The result of a 2D query; converts to true when something was hit.
    /// </summary>
    public struct RaycastHit2D
    {
        private readonly Collider2D m_collider;

        internal RaycastHit2D(Collider2D collider)
        {
            m_collider = collider;
        }

        public Collider2D collider => m_collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.m_collider != null;
    }

    /// <summary>
    /// 2D physics: the fixed step (called by Engine.Step), gravity and the queries.
    /// </summary>
    public class Physics2D
    {
        private static readonly Vector2 s_defaultGravity = new Vector2(0f, -9.81f);
        private static HashSet<(int, int)> s_contacts = new HashSet<(int, int)>();

        public static Vector2 gravity { get; set; } = s_defaultGravity;

        internal static void ResetState()
        {
            gravity = s_defaultGravity;
            s_contacts.Clear();
        }

        #region Queries

        /// <summary>
        /// Every active collider whose box meets the circle.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            var result = new List<Collider2D>();
            foreach (Collider2D c in ActiveColliders())
            {
                c.GetBox(out Vector2 min, out Vector2 max);
                float dx = point.x - Mathf.Clamp(point.x, min.x, max.x);
                float dy = point.y - Mathf.Clamp(point.y, min.y, max.y);
                if (dx * dx + dy * dy <= radius * radius)
                {
                    result.Add(c);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// The first collider box (on a layer in layerMask, triggers included) met by the segment.
        /// </summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            Collider2D best = null;
            double bestT = double.MaxValue;
            foreach (Collider2D c in ActiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }

                c.GetBox(out Vector2 min, out Vector2 max);
                if (SegmentHitsBox(start, end, min, max, out double t) && t < bestT)
                {
                    bestT = t;
                    best = c;
                }
            }

            return new RaycastHit2D(best);
        }

        private static bool SegmentHitsBox(Vector2 start, Vector2 end, Vector2 min, Vector2 max, out double hitT)
        {
            double tMin = 0;
            double tMax = 1;
            hitT = 0;
            for (int axis = 0; axis < 2; axis++)
            {
                double s = axis == 0 ? start.x : start.y;
                double d = axis == 0 ? end.x - start.x : end.y - start.y;
                double lo = axis == 0 ? min.x : min.y;
                double hi = axis == 0 ? max.x : max.y;
                if (Math.Abs(d) < 1e-12)
                {
                    if (s < lo || s > hi)
                    {
                        return false;
                    }

                    continue;
                }

                double t1 = (lo - s) / d;
                double t2 = (hi - s) / d;
                if (t1 > t2)
                {
                    (t1, t2) = (t2, t1);
                }

                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return false;
                }
            }

            hitT = tMin;
            return true;
        }

        private static List<Collider2D> ActiveColliders()
        {
            List<Collider2D> all = Engine.ActiveComponents<Collider2D>();
            all.RemoveAll(c => !c.enabled);
            return all;
        }

        #endregion

        #region Simulation

        private static bool Overlaps(Vector2 aMin, Vector2 aMax, Vector2 bMin, Vector2 bMax) =>
            aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y;

        /// <summary>
        /// One fixed step: moves the bodies, pushes dynamic bodies out of static colliders and sends
        /// OnTriggerEnter2D / OnCollisionEnter2D for contacts that have just begun.
        /// </summary>
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D rb in Engine.ActiveComponents<Rigidbody2D>())
            {
                Transform t = rb.transform;
                if (!rb.isKinematic)
                {
                    rb.velocity += gravity * rb.gravityScale * dt;
                }

                if (rb.angularVelocity != 0f)
                {
                    t.rotation = Quaternion.Euler(0f, 0f, rb.angularVelocity * dt) * t.rotation;
                }

                Vector2 v = rb.velocity;
                if (v.x != 0f || v.y != 0f)
                {
                    t.position += new Vector3(v.x * dt, v.y * dt, 0f);
                }
            }

            List<Collider2D> colliders = ActiveColliders();
            int n = colliders.Count;
            var bodies = new Rigidbody2D[n];
            var mins = new Vector2[n];
            var maxs = new Vector2[n];
            for (int i = 0; i < n; i++)
            {
                bodies[i] = colliders[i].attachedRigidbody;
                colliders[i].GetBox(out mins[i], out maxs[i]);
            }

            // Contacts are taken before the push-out, so a body resting on the ground stays in contact.
            var current = new HashSet<(int, int)>();
            var begun = new List<(int, int)>();
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    if ((bodies[i] is null && bodies[j] is null) || ReferenceEquals(bodies[i], bodies[j]))
                    {
                        continue;
                    }

                    if (!Overlaps(mins[i], maxs[i], mins[j], maxs[j]))
                    {
                        continue;
                    }

                    int a = colliders[i].GetHashCode();
                    int b = colliders[j].GetHashCode();
                    var key = a < b ? (a, b) : (b, a);
                    current.Add(key);
                    if (!s_contacts.Contains(key))
                    {
                        begun.Add((i, j));
                    }
                }
            }

            for (int i = 0; i < n; i++)
            {
                Rigidbody2D rb = bodies[i];
                if (rb is null || rb.isKinematic || colliders[i].isTrigger)
                {
                    continue;
                }

                for (int j = 0; j < n; j++)
                {
                    if (bodies[j] is not null || colliders[j].isTrigger)
                    {
                        continue;
                    }

                    colliders[i].GetBox(out Vector2 min, out Vector2 max);
                    if (Overlaps(min, max, mins[j], maxs[j]))
                    {
                        PushOut(rb, min, max, mins[j], maxs[j], dt);
                    }
                }
            }

            s_contacts = current;

            foreach ((int i, int j) in begun)
            {
                Collider2D a = colliders[i];
                Collider2D b = colliders[j];
                if (a.isTrigger || b.isTrigger)
                {
                    SendTrigger(a, bodies[i], b);
                    SendTrigger(b, bodies[j], a);
                }
                else
                {
                    SendCollision(a, bodies[i], b, bodies[j]);
                    SendCollision(b, bodies[j], a, bodies[i]);
                }
            }
        }

        /// <summary>
        /// Moves the body out on the side it entered from (the axis on which this step's move took it
        /// inside, else the axis of least penetration) and stops its motion into the box.
        /// </summary>
        private static void PushOut(Rigidbody2D rb, Vector2 min, Vector2 max, Vector2 staticMin, Vector2 staticMax, float dt)
        {
            Vector2 v = rb.velocity;
            bool enteredX = max.x - v.x * dt <= staticMin.x || min.x - v.x * dt >= staticMax.x;
            bool enteredY = max.y - v.y * dt <= staticMin.y || min.y - v.y * dt >= staticMax.y;
            float overlapX = Math.Min(max.x, staticMax.x) - Math.Max(min.x, staticMin.x);
            float overlapY = Math.Min(max.y, staticMax.y) - Math.Max(min.y, staticMin.y);
            Transform t = rb.transform;
            if (enteredX != enteredY ? enteredX : overlapX < overlapY)
            {
                float dir = enteredX ? -Math.Sign(v.x) : (min.x + max.x) < (staticMin.x + staticMax.x) ? -1f : 1f;
                t.position += new Vector3(dir < 0f ? staticMin.x - max.x : staticMax.x - min.x, 0f, 0f);
                if (v.x * dir < 0f)
                {
                    rb.velocity = new Vector2(0f, v.y);
                }
            }
            else
            {
                float dir = enteredY ? -Math.Sign(v.y) : (min.y + max.y) < (staticMin.y + staticMax.y) ? -1f : 1f;
                t.position += new Vector3(0f, dir < 0f ? staticMin.y - max.y : staticMax.y - min.y, 0f);
                if (v.y * dir < 0f)
                {
                    rb.velocity = new Vector2(v.x, 0f);
                }
            }
        }

        private static void SendTrigger(Collider2D self, Rigidbody2D selfBody, Collider2D other)
        {
            Engine.SendToObject(self.gameObject, "OnTriggerEnter2D", typeof(Collider2D), other);
            if (selfBody is not null && !ReferenceEquals(selfBody.gameObject, self.gameObject))
            {
                Engine.SendToObject(selfBody.gameObject, "OnTriggerEnter2D", typeof(Collider2D), other);
            }
        }

        private static void SendCollision(Collider2D self, Rigidbody2D selfBody, Collider2D other, Rigidbody2D otherBody)
        {
            var collision = new Collision2D(otherBody is not null ? otherBody.gameObject : other.gameObject);
            Engine.SendToObject(self.gameObject, "OnCollisionEnter2D", typeof(Collision2D), collision);
            if (selfBody is not null && !ReferenceEquals(selfBody.gameObject, self.gameObject))
            {
                Engine.SendToObject(selfBody.gameObject, "OnCollisionEnter2D", typeof(Collision2D), collision);
            }
        }

        #endregion
    }

    /// <summary>
    /// A 3D collider; only its enabled flag is kept.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        internal override void CopyEngineState(Component source)
        {
            enabled = ((Collider)source).enabled;
        }
    }

    /// <summary>
    /// Layer names, from Engine.Layers.
    /// </summary>
    public struct LayerMask
    {
        /// <summary>
        /// The index of the layer called layerName, or -1.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            string[] layers = Engine.Layers ?? Array.Empty<string>();
            for (int i = 0; i < layers.Length && i < 32; i++)
            {
                if (!string.IsNullOrEmpty(layers[i]) && layers[i] == layerName)
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
