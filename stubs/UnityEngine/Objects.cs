// Plain stand-in for the Unity engine: Object, GameObject, Component, Transform and the asset types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. Identity is by instance id, and a destroyed object (or a component
    /// made with new, which has no GameObject) compares equal to null.
    /// </summary>
    public class Object
    {
        private static int s_lastInstanceId;
        private readonly int m_instanceId;
        private string m_name = "";
        internal bool m_destroyed;

        public Object()
        {
            m_instanceId = Interlocked.Increment(ref s_lastInstanceId);
        }

        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        internal virtual string GetName() => m_name;

        internal virtual void SetName(string value) => m_name = value ?? "";

        /// <summary>
        /// False once the object is destroyed (or, for components, when it has no GameObject).
        /// </summary>
        internal virtual bool IsAlive => !m_destroyed;

        #region Identity

        public static bool operator ==(Object x, Object y)
        {
            if (x is null)
            {
                return y is null || !y.IsAlive;
            }

            if (y is null)
            {
                return !x.IsAlive;
            }

            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }

            return this == (Object)other;
        }

        public override int GetHashCode() => m_instanceId;

        public override string ToString() => IsAlive ? name + " (" + GetType().FullName + ")" : "null";

        #endregion

        #region Static API

        /// <summary>
        /// Destroys the object at the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.ScheduleDestroy(obj, 0f);
        }

        /// <summary>
        /// Destroys the object at the end of the first frame at least t seconds from now.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            Engine.ScheduleDestroy(obj, t);
        }

        /// <summary>
        /// Moves a root GameObject (or the root GameObject of a component) to the set that survives
        /// single-mode scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            Engine.MarkPersistent(target);
        }

        /// <summary>
        /// Copies original (a GameObject with its whole hierarchy, a component's GameObject, or an
        /// asset) into the active scene; a GameObject clone is placed at position and rotation and its
        /// active components get Awake and OnEnable before this returns.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, position, rotation);
        }

        /// <summary>
        /// The first component or GameObject of type in the loaded scenes, on an active GameObject.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.FindAll(type, false))
            {
                return o;
            }

            return null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return FindObjectsOfType(type, false);
        }

        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            return new List<Object>(Engine.FindAll(type, includeInactive)).ToArray();
        }

        #endregion
    }

    /// <summary>
    /// An object in a scene (or, made by Engine.CreatePrefab, a prefab asset), holding components.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal readonly Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_isAsset;
        internal bool m_awaitingBuild;
        internal Engine.SceneData m_scene;
        private string m_tag = "Untagged";
        private int m_layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_transform.m_awoken = true;
            m_components.Add(m_transform);
            Engine.RegisterGameObject(this);
        }

        public Transform transform => m_transform;

        public string tag
        {
            get => m_tag;
            // Any string is accepted here, and null becomes Untagged, unlike Unity, which throws
            // when the tag is not defined in the project's tag list.
            set => m_tag = value ?? "Untagged";
        }

        public int layer
        {
            get => m_layer;
            set
            {
                if (value < 0 || value > 31)
                {
                    Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
                    return;
                }

                m_layer = value;
            }
        }

        public bool activeSelf => m_activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_activeSelf)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Activates or deactivates the object; components get Awake/OnEnable or OnDisable as their
        /// active-in-hierarchy state changes.
        /// </summary>
        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }

            m_activeSelf = value;
            Engine.RefreshHierarchy(this);
        }

        #region Components

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && c is T found)
                {
                    return found;
                }
            }

            return default;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }

            return null;
        }

        public T[] GetComponents<T>()
        {
            var result = new List<T>();
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && c is T found)
                {
                    result.Add(found);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Components of this object and of its active descendants.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var result = new List<T>();
            CollectInChildren(this, result);
            return result.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, List<T> result)
        {
            foreach (Component c in go.m_components)
            {
                if (!c.m_destroyed && c is T found)
                {
                    result.Add(found);
                }
            }

            foreach (Transform child in go.m_transform.m_children)
            {
                if (child.m_gameObject.m_activeSelf && !child.m_gameObject.m_destroyed)
                {
                    CollectInChildren(child.m_gameObject, result);
                }
            }
        }

        /// <summary>
        /// Adds a component of type T, first adding the components its [RequireComponent] attributes
        /// name that are missing.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("Cannot add component of type " + type.Name + ": it is abstract or not a component.");
                return null;
            }

            if (type == typeof(Transform))
            {
                return m_transform;
            }

            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }

            Component component = Engine.CreateComponent(type);
            Engine.AttachComponent(this, component);
            component.OnAddedAtRunTime();
            Engine.RefreshComponent(component);
            return component;
        }

        #endregion
    }

    /// <summary>
    /// Base of everything attached to a GameObject.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_awoken;

        public Component()
        {
        }

        public GameObject gameObject => m_gameObject;

        public Transform transform => m_gameObject?.m_transform;

        public string tag
        {
            get => m_gameObject?.tag;
            set
            {
                if (m_gameObject is not null)
                {
                    m_gameObject.tag = value;
                }
            }
        }

        public T GetComponent<T>()
        {
            return m_gameObject is null ? default : m_gameObject.GetComponent<T>();
        }

        internal override string GetName() => m_gameObject is null ? base.GetName() : m_gameObject.name;

        internal override void SetName(string value)
        {
            if (m_gameObject is null)
            {
                base.SetName(value);
            }
            else
            {
                m_gameObject.name = value;
            }
        }

        internal override bool IsAlive => !m_destroyed && m_gameObject is not null && !m_gameObject.m_destroyed;

        /// <summary>
        /// Copies the engine's own state of this component from source (used by Instantiate).
        /// </summary>
        internal virtual void CopyEngineState(Component source)
        {
        }

        /// <summary>
        /// Called when AddComponent attaches this component (not for Instantiate copies).
        /// </summary>
        internal virtual void OnAddedAtRunTime()
        {
        }
    }

    /// <summary>
    /// Position, rotation and scale of a GameObject, relative to its parent; enumerates its children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        private Vector3 m_localPosition = Vector3.zero;
        private Quaternion m_localRotation = Quaternion.identity;
        private Vector3 m_localScale = Vector3.one;

        internal Transform()
        {
        }

        #region Local and world values

        public Vector3 localPosition
        {
            get => m_localPosition;
            set => m_localPosition = value;
        }

        public Quaternion localRotation
        {
            get => m_localRotation;
            set => m_localRotation = value.Normalized();
        }

        public Vector3 localScale
        {
            get => m_localScale;
            set => m_localScale = value;
        }

        public Vector3 position
        {
            get => m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition);
            set => m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_parent == null ? m_localRotation : (m_parent.rotation * m_localRotation).Normalized();
            set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => m_localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        /// <summary>
        /// The product of the local scales up the hierarchy (rotation ignored).
        /// </summary>
        internal Vector3 lossyScale =>
            m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);

        internal Vector3 TransformPoint(Vector3 local)
        {
            Vector3 p = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, local);
            return m_parent == null ? p : m_parent.TransformPoint(p);
        }

        internal Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 p = m_parent == null ? world : m_parent.InverseTransformPoint(world);
            p = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
            return new Vector3(SafeDivide(p.x, m_localScale.x), SafeDivide(p.y, m_localScale.y), SafeDivide(p.z, m_localScale.z));
        }

        private static float SafeDivide(float a, float b) => b == 0f ? 0f : a / b;

        #endregion

        #region Hierarchy

        public Transform parent => m_parent;

        public int childCount => m_children.Count;

        public Transform GetChild(int index) => m_children[index];

        /// <summary>
        /// The child with the given name (a path "a/b" goes down several levels), or null.
        /// </summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_children)
                {
                    if (child.m_gameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }

                if (next == null)
                {
                    return null;
                }

                current = next;
            }

            return current;
        }

        internal bool IsSelfOrAncestorOf(Transform t)
        {
            for (; t != null; t = t.m_parent)
            {
                if (ReferenceEquals(t, this))
                {
                    return true;
                }
            }

            return false;
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// Re-parents this transform; with worldPositionStays the world position, rotation and scale are
        /// kept, otherwise the local values are.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent is not null && IsSelfOrAncestorOf(parent))
            {
                Debug.LogError("Cannot make a transform a child of itself or of one of its children.");
                return;
            }

            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;

            m_parent?.m_children.Remove(this);
            m_parent = parent;
            parent?.m_children.Add(this);

            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                if (parent != null)
                {
                    Vector3 ps = parent.lossyScale;
                    worldScale = new Vector3(SafeDivide(worldScale.x, ps.x), SafeDivide(worldScale.y, ps.y), SafeDivide(worldScale.z, ps.z));
                }

                m_localScale = worldScale;
            }

            Engine.OnReparented(m_gameObject);
        }

        public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();

        #endregion

        internal override void CopyEngineState(Component source)
        {
            var t = (Transform)source;
            m_localPosition = t.m_localPosition;
            m_localRotation = t.m_localRotation;
            m_localScale = t.m_localScale;
        }
    }

    /// <summary>
    /// A data asset; one made with new is a live object.
    /// </summary>
    public class ScriptableObject : Object
    {
        /// <summary>
        /// Making one with new gives a live object here with no warning, unlike Unity, which logs a
        /// warning that ScriptableObject.CreateInstance must be used instead.
        /// </summary>
        public ScriptableObject()
        {
        }
    }

    /// <summary>
    /// A sprite asset (a blank placeholder here).
    /// </summary>
    public sealed class Sprite : Object
    {
        public Sprite()
        {
        }
    }

    /// <summary>
    /// Base of texture assets.
    /// </summary>
    public class Texture : Object
    {
        public Texture()
        {
        }
    }

    /// <summary>
    /// A 2D texture asset (a blank placeholder here).
    /// </summary>
    public sealed class Texture2D : Texture
    {
        public Texture2D()
        {
        }
    }

    /// <summary>
    /// An audio clip asset: a name and a length in seconds.
    /// </summary>
    public sealed class AudioClip : Object
    {
        private readonly float m_length;

        public AudioClip()
        {
        }

        /// <summary>
        /// Unity has no such constructor and makes clips with AudioClip.Create; here a clip is only
        /// a name and a length, with no sample data or channel count.
        /// </summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            m_length = length;
        }

        public float length => m_length;
    }

    /// <summary>
    /// Instantiate's copier: copies a hierarchy with its components and their serialized fields,
    /// remapping references that point inside the copied hierarchy.
    /// </summary>
    internal static class Cloner
    {
        private const int MaxDepth = 10;
        private static readonly Assembly s_engineAssembly = typeof(Object).Assembly;
        private static readonly Dictionary<Type, FieldInfo[]> s_fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (original is null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.m_gameObject;
            if (sourceRoot is null)
            {
                if (original is Component)
                {
                    throw new ArgumentException("The component you want to instantiate has no GameObject.");
                }

                var copy = (Object)Engine.CreateInstance(original.GetType());
                CopySerializedFields(original, copy, original.GetType(), map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var pairs = new List<(Component Source, Component Copy)>();
            GameObject root = CloneObject(sourceRoot, null, map, pairs);
            foreach ((Component source, Component copy) in pairs)
            {
                copy.CopyEngineState(source);
                CopySerializedFields(source, copy, source.GetType(), map, 0);
            }

            root.name = sourceRoot.name + "(Clone)";
            root.m_transform.position = position;
            root.m_transform.rotation = rotation;

            if (!root.m_awaitingBuild)
            {
                Engine.RefreshHierarchy(root);
            }

            return original is GameObject ? root : (Object)map[original];
        }

        private static GameObject CloneObject(GameObject source, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.m_activeSelf = source.m_activeSelf;
            map[source] = go;
            map[source.m_transform] = go.m_transform;
            pairs.Add((source.m_transform, go.m_transform));

            if (parent is not null)
            {
                go.m_transform.m_parent = parent;
                parent.m_children.Add(go.m_transform);
            }

            foreach (Component c in source.m_components.ToArray())
            {
                if (c is Transform || c.m_destroyed)
                {
                    continue;
                }

                Component copy = Engine.CreateComponent(c.GetType());
                Engine.AttachComponent(go, copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }

            foreach (Transform child in source.m_transform.m_children.ToArray())
            {
                if (!child.m_gameObject.m_destroyed)
                {
                    CloneObject(child.m_gameObject, go.m_transform, map, pairs);
                }
            }

            return go;
        }

        #region Serialized fields

        /// <summary>
        /// Copies the fields Unity would serialize (public ones and [SerializeField] ones, through the
        /// class hierarchy below the engine's own types) from source to target.
        /// </summary>
        internal static void CopySerializedFields(object source, object target, Type type, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo field in SerializedFields(type))
            {
                field.SetValue(target, CloneValue(field.GetValue(source), map, depth));
            }
        }

        private static FieldInfo[] SerializedFields(Type type)
        {
            lock (s_fieldCache)
            {
                if (s_fieldCache.TryGetValue(type, out FieldInfo[] cached))
                {
                    return cached;
                }
            }

            var fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t.Assembly != s_engineAssembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }

                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType))
                    {
                        fields.Add(f);
                    }
                }
            }

            FieldInfo[] result = fields.ToArray();
            lock (s_fieldCache)
            {
                s_fieldCache[type] = result;
            }

            return result;
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            }

            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableElement(t.GetGenericArguments()[0]);
            }

            return IsSerializableElement(t);
        }

        private static bool IsSerializableElement(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
            {
                return true;
            }

            if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t))
            {
                return true;
            }

            if (t.IsValueType && t.Assembly == s_engineAssembly)
            {
                return true;
            }

            if (t.IsArray || t.IsAbstract || t.IsInterface || t.IsPointer || typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }

            if (t.Assembly == typeof(object).Assembly || (t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal))
            {
                return false;
            }

            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object CloneValue(object value, Dictionary<object, object> map, int depth)
        {
            // A null field stays null in the copy here, unlike Unity's serializer, which gives a
            // clone an empty array or List for a null collection field and a new instance for a
            // null field of a [Serializable] class type.
            if (value == null)
            {
                return null;
            }

            if (value is Object unityObject)
            {
                return map.TryGetValue(unityObject, out object mapped) ? mapped : unityObject;
            }

            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || (t.IsValueType && t.Assembly == s_engineAssembly))
            {
                return value;
            }

            if (value is UnityEventBase)
            {
                // Run-time listeners are not serialized: the copy starts without any.
                return Engine.CreateInstance(t);
            }

            if (depth >= MaxDepth)
            {
                return null;
            }

            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
                }

                return copy;
            }

            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    copy.Add(CloneValue(item, map, depth + 1));
                }

                return copy;
            }

            object instance = Engine.CreateInstance(t);
            CopySerializedFields(value, instance, t, map, depth + 1);
            return instance;
        }

        #endregion
    }
}
