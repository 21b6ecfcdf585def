// Plain stand-in for the Unity engine: Animator, AudioSource, Camera, CanvasGroup, Renderer, SpriteRenderer.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Keeps animator parameters and the last trigger; a trigger can carry an animation event (a
    /// method sent to this GameObject's scripts some seconds after the trigger, as a clip's event).
    /// </summary>
    public class Animator : Behaviour
    {
        private sealed class AnimationEventSpec
        {
            public string Trigger;
            public string Method;
            public float Delay;
        }

        private static readonly Dictionary<int, string> s_names = new Dictionary<int, string>();

        private readonly Dictionary<int, bool> m_bools = new Dictionary<int, bool>();
        private readonly Dictionary<int, float> m_floats = new Dictionary<int, float>();
        private readonly List<AnimationEventSpec> m_events = new List<AnimationEventSpec>();

        /// <summary>
        /// A stable id for a parameter name (FNV-1a over its UTF-8 bytes); the name is remembered.
        /// </summary>
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                hash = (hash ^ b) * 16777619;
            }

            int id = unchecked((int)hash);
            lock (s_names)
            {
                s_names[id] = name;
            }

            return id;
        }

        private static string NameOf(int id)
        {
            lock (s_names)
            {
                return s_names.TryGetValue(id, out string name) ? name : id.ToString();
            }
        }

        /// <summary>
        /// The name of the last trigger set (for the host's dump).
        /// </summary>
        public string LastTrigger { get; private set; }

        public void SetTrigger(int id)
        {
            LastTrigger = NameOf(id);
            foreach (AnimationEventSpec e in m_events)
            {
                if (e.Trigger == LastTrigger)
                {
                    Engine.ScheduleAnimationEvent(this, e.Method, e.Delay);
                }
            }
        }

        public void SetBool(int id, bool value) => m_bools[id] = value;

        public bool GetBool(int id) => m_bools.TryGetValue(id, out bool value) && value;

        public void SetFloat(int id, float value) => m_floats[id] = value;

        public float GetFloat(int id) => m_floats.TryGetValue(id, out float value) ? value : 0f;

        /// <summary>
        /// When trigger is set, methodName is called delay seconds later on every MonoBehaviour of this
        /// GameObject that has it.
        /// </summary>
        public void AddAnimationEvent(string trigger, string methodName, float delay)
        {
            m_events.Add(new AnimationEventSpec { Trigger = trigger, Method = methodName, Delay = delay });
        }

        internal override void CopyEngineState(Component source)
        {
            base.CopyEngineState(source);
            var a = (Animator)source;
            foreach (KeyValuePair<int, bool> p in a.m_bools)
            {
                m_bools[p.Key] = p.Value;
            }

            foreach (KeyValuePair<int, float> p in a.m_floats)
            {
                m_floats[p.Key] = p.Value;
            }

            m_events.AddRange(a.m_events);
        }
    }

    /// <summary>
    /// Plays audio clips (nothing is heard); remembers the clip last played.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        internal bool m_playing;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float volume { get; set; } = 1f;

        public float minDistance { get; set; } = 1f;

        public float maxDistance { get; set; } = 500f;

        /// <summary>
        /// The clip last given to PlayOneShot or played by Play (for the host's dump).
        /// </summary>
        public AudioClip LastPlayed { get; private set; }

        public void Play()
        {
            if (clip != null)
            {
                LastPlayed = clip;
                m_playing = true;
            }
        }

        public void Stop()
        {
            m_playing = false;
        }

        /// <summary>
        /// Plays clip once without changing the source's clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
            {
                LastPlayed = clip;
            }
        }

        internal override void CopyEngineState(Component source)
        {
            base.CopyEngineState(source);
            var s = (AudioSource)source;
            clip = s.clip;
            loop = s.loop;
            volume = s.volume;
            minDistance = s.minDistance;
            maxDistance = s.maxDistance;
            m_playing = false;
        }
    }

    /// <summary>
    /// An orthographic camera; Camera.main is the first active one tagged MainCamera.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;

        public float orthographicSize { get; set; } = 5f;

        public static Camera main
        {
            get
            {
                foreach (Camera cam in Engine.ActiveComponents<Camera>())
                {
                    if (cam.enabled && cam.gameObject.tag == "MainCamera")
                    {
                        return cam;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Screen pixels (Engine.ScreenSize) to world units for an orthographic camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 screen = Engine.ScreenSize;
            Vector3 cam = transform.position;
            float unitsPerPixel = screen.y > 0f ? 2f * orthographicSize / screen.y : 0f;
            return new Vector3(
                cam.x + (position.x - screen.x / 2f) * unitsPerPixel,
                cam.y + (position.y - screen.y / 2f) * unitsPerPixel,
                cam.z + position.z);
        }

        internal override void CopyEngineState(Component source)
        {
            base.CopyEngineState(source);
            var c = (Camera)source;
            orthographic = c.orthographic;
            orthographicSize = c.orthographicSize;
        }
    }

    /// <summary>
    /// Group alpha of a UI subtree.
    /// </summary>
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;

        internal override void CopyEngineState(Component source)
        {
            base.CopyEngineState(source);
            alpha = ((CanvasGroup)source).alpha;
        }
    }

    /// <summary>
    /// Base of renderers; only its enabled flag is kept.
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        internal override void CopyEngineState(Component source)
        {
            enabled = ((Renderer)source).enabled;
        }
    }

    /// <summary>
    /// Shows a sprite (nothing is drawn): sprite, size and colour.
    /// </summary>
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Vector2 size { get; set; } = Vector2.one;

        public Color color { get; set; } = Color.white;

        internal override void CopyEngineState(Component source)
        {
            base.CopyEngineState(source);
            var s = (SpriteRenderer)source;
            sprite = s.sprite;
            size = s.size;
            color = s.color;
        }
    }
}
