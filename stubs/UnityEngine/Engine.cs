// Plain stand-in for the Unity engine: the frame loop, messages, scenes, behaviours, coroutines and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: scene builders, the frame step, input, prefabs and settings.
    /// Everything runs on the one frame thread.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// A loaded scene: a handle and a name.
        /// </summary>
        internal sealed class SceneData
        {
            public int Handle;
            public string Name;
        }

        private sealed class InvokeEntry
        {
            public MonoBehaviour Target;
            public string Method;
            public double Due;
        }

        private sealed class DestroyEntry
        {
            public Object Target;
            public double Due;
        }

        private sealed class AnimationEventEntry
        {
            public Animator Animator;
            public string Method;
            public double Due;
        }

        private const double TimeEpsilon = 1e-5;

        #region State

        private static readonly List<GameObject> s_gameObjects = new List<GameObject>();
        private static readonly List<GameObject> s_assets = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        private static readonly List<AsyncOperation> s_pendingLoads = new List<AsyncOperation>();
        private static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        private static readonly List<DestroyEntry> s_destroys = new List<DestroyEntry>();
        private static readonly List<AnimationEventEntry> s_animationEvents = new List<AnimationEventEntry>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string, Type), MethodInfo> s_methods = new Dictionary<(Type, string, Type), MethodInfo>();

        internal static readonly SceneData s_persistentScene = new SceneData { Handle = -1, Name = "DontDestroyOnLoad" };
        internal static SceneData s_activeScene = new SceneData { Handle = 0, Name = "" };
        private static SceneData s_buildingScene;
        private static int s_lastSceneHandle;

        internal static double s_time;
        internal static double s_fixedTime;
        internal static float s_deltaTime;
        internal static float s_smoothDeltaTime;
        internal static float s_fixedDeltaTime = 0.02f;
        internal static int s_frameCount;
        internal static bool s_inFixedStep;

        /// <summary>
        /// The current time as scripts see it (the fixed time inside FixedUpdate).
        /// </summary>
        internal static double Now => s_inFixedStep ? s_fixedTime : s_time;

        #endregion

        #region Host settings

        private static string s_prefsPath;

        /// <summary>
        /// The JSON file PlayerPrefs is kept in (null: in memory only).
        /// </summary>
        public static string PrefsPath
        {
            get => s_prefsPath;
            set
            {
                s_prefsPath = value;
                PlayerPrefs.Unload();
            }
        }

        /// <summary>
        /// What Application.platform answers; by default the player of the running OS.
        /// </summary>
        public static RuntimePlatform Platform { get; set; } = DefaultPlatform();

        /// <summary>
        /// What the Android bridge answers for Settings.Secure "android_id".
        /// </summary>
        public static string AndroidId { get; set; }

        /// <summary>
        /// Set by Application.Quit.
        /// </summary>
        public static bool QuitRequested { get; set; }

        /// <summary>
        /// Raised by Application.Quit.
        /// </summary>
        public static event Action QuitCalled;

        /// <summary>
        /// The screen size in pixels, used by Camera.ScreenToWorldPoint.
        /// </summary>
        public static Vector2 ScreenSize { get; set; } = new Vector2(1920f, 1080f);

        /// <summary>
        /// The 32 layer names (null or empty where unnamed); LayerMask.NameToLayer reads them.
        /// </summary>
        public static string[] Layers { get; set; } = DefaultLayers();

        private static RuntimePlatform DefaultPlatform()
        {
            if (OperatingSystem.IsWindows())
            {
                return RuntimePlatform.WindowsPlayer;
            }

            return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        }

        private static string[] DefaultLayers()
        {
            var layers = new string[32];
            layers[0] = "Default";
            layers[1] = "TransparentFX";
            layers[2] = "Ignore Raycast";
            layers[4] = "Water";
            layers[5] = "UI";
            return layers;
        }

        internal static void RequestQuit()
        {
            QuitRequested = true;
            QuitCalled?.Invoke();
        }

        #endregion

        #region Host calls

        /// <summary>
        /// Every live scene object, DontDestroyOnLoad ones included, prefab assets excluded.
        /// </summary>
        public static IEnumerable<GameObject> Objects =>
            s_gameObjects.Where(g => !g.m_destroyed && !g.m_isAsset).ToArray();

        /// <summary>
        /// Destroys every object at once and puts the whole engine back to its start state.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in s_gameObjects.ToArray())
            {
                if (!go.m_isAsset && go.m_transform.m_parent is null)
                {
                    DestroyNow(go);
                }
            }

            foreach (GameObject go in s_gameObjects.Concat(s_assets).ToArray())
            {
                MarkDestroyed(go);
            }

            s_gameObjects.Clear();
            s_assets.Clear();
            s_behaviours.Clear();
            s_builders.Clear();
            s_pendingLoads.Clear();
            s_invokes.Clear();
            s_destroys.Clear();
            s_animationEvents.Clear();
            s_coroutines.Clear();

            s_activeScene = new SceneData { Handle = 0, Name = "" };
            s_buildingScene = null;
            s_lastSceneHandle = 0;

            s_time = 0;
            s_fixedTime = 0;
            s_deltaTime = 0f;
            s_smoothDeltaTime = 0f;
            s_fixedDeltaTime = 0.02f;
            s_frameCount = 0;
            s_inFixedStep = false;

            Input.ResetState();
            SceneManager.ResetEvents();
            Cursor.ResetState();
            Application.targetFrameRate = -1;
            Physics2D.ResetState();
            PrefsPath = null;
            PlayerPrefs.Unload();

            Platform = DefaultPlatform();
            AndroidId = null;
            QuitRequested = false;
            QuitCalled = null;
            ScreenSize = new Vector2(1920f, 1080f);
            Layers = DefaultLayers();
        }

        /// <summary>
        /// Registers the code that creates the objects of the scene called name.
        /// </summary>
        public static void RegisterScene(string name, Action build)
        {
            s_builders[name] = build;
        }

        /// <summary>
        /// Loads a registered scene at once, in single mode (as an activated asynchronous load does).
        /// </summary>
        public static void LoadScene(string name)
        {
            if (!s_builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }

            ActivateScene(name);
        }

        /// <summary>
        /// Makes a prefab asset: it gets no messages, is not found by FindObjectOfType and survives
        /// loads; children parented under it become part of the asset.
        /// </summary>
        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name);
            SetAssetRecursive(go, true);
            return go;
        }

        /// <summary>
        /// Presses or releases a key; GetKeyDown / GetKeyUp answer true during the next Step only.
        /// </summary>
        public static void SetKey(KeyCode key, bool down) => Input.SetKey(key, down);

        /// <summary>
        /// Presses or releases a mouse button; GetMouseButtonDown answers true during the next Step only.
        /// </summary>
        public static void SetMouseButton(int button, bool down) => Input.SetMouseButton(button, down);

        /// <summary>
        /// Sets the value an input axis moves towards (3 units per second).
        /// </summary>
        public static void SetAxis(string name, float value) => Input.SetAxis(name, value);

        /// <summary>
        /// Sets Input.mousePosition (screen pixels).
        /// </summary>
        public static void SetMousePosition(Vector3 position) => Input.SetMousePosition(position);

        /// <summary>
        /// Advances one frame of deltaTime seconds: scene activations, Invokes, Start, the fixed steps
        /// (FixedUpdate and physics), Update, animation events, coroutines, then the deferred Destroys.
        /// </summary>
        public static void Step(float deltaTime)
        {
            s_time += deltaTime;
            s_deltaTime = deltaTime;
            s_smoothDeltaTime = s_frameCount == 0 ? deltaTime : s_smoothDeltaTime + (deltaTime - s_smoothDeltaTime) * 0.2f;
            s_frameCount++;
            Input.Advance(deltaTime);

            RunSceneActivations();
            RunInvokes();
            RunStarts();

            // Unity limits a frame's time by Time.maximumDeltaTime. This loop has no such cap and
            // catches up fully, so Step(1f) with the default fixed step of 0.02 runs about 50
            // FixedUpdates in one frame.
            while (s_fixedTime + s_fixedDeltaTime <= s_time + TimeEpsilon)
            {
                s_fixedTime += s_fixedDeltaTime;
                s_inFixedStep = true;
                try
                {
                    SendToStarted("FixedUpdate");
                    Physics2D.Simulate(s_fixedDeltaTime);
                }
                finally
                {
                    s_inFixedStep = false;
                }
            }

            SendToStarted("Update");
            RunAnimationEvents();
            RunCoroutines();
            RunDestroys();
        }

        #endregion

        #region Objects and components

        internal static void RegisterGameObject(GameObject go)
        {
            go.m_scene = s_buildingScene ?? s_activeScene;
            go.m_awaitingBuild = s_buildingScene != null;
            s_gameObjects.Add(go);
        }

        internal static object CreateInstance(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }

            return RuntimeHelpers.GetUninitializedObject(type);
        }

        internal static Component CreateComponent(Type type)
        {
            return (Component)Activator.CreateInstance(type, true);
        }

        internal static void AttachComponent(GameObject go, Component component)
        {
            component.m_gameObject = go;
            go.m_components.Add(component);
            if (component is MonoBehaviour mb)
            {
                s_behaviours.Add(mb);
            }
        }

        private static void SetAssetRecursive(GameObject go, bool asset)
        {
            if (go.m_isAsset != asset)
            {
                go.m_isAsset = asset;
                go.m_awaitingBuild = false;
                if (asset)
                {
                    s_gameObjects.Remove(go);
                    s_assets.Add(go);
                }
                else
                {
                    s_assets.Remove(go);
                    s_gameObjects.Add(go);
                }
            }

            foreach (Transform child in go.m_transform.m_children)
            {
                SetAssetRecursive(child.m_gameObject, asset);
            }
        }

        /// <summary>
        /// Moves a subtree to scene; with awaitingBuild its objects also wait for the end of the build
        /// in progress (objects already waiting keep waiting).
        /// </summary>
        private static void SetSceneRecursive(GameObject go, SceneData scene, bool awaitingBuild)
        {
            go.m_scene = scene;
            go.m_awaitingBuild |= awaitingBuild && !go.m_isAsset;
            foreach (Transform child in go.m_transform.m_children)
            {
                SetSceneRecursive(child.m_gameObject, scene, awaitingBuild);
            }
        }

        /// <summary>
        /// After SetParent: the subtree joins the new parent's scene (or asset), then activation is
        /// brought up to date.
        /// </summary>
        internal static void OnReparented(GameObject go)
        {
            Transform parent = go.m_transform.m_parent;
            if (parent is not null)
            {
                GameObject p = parent.m_gameObject;
                SetAssetRecursive(go, p.m_isAsset);
                SetSceneRecursive(go, p.m_scene, p.m_awaitingBuild);
            }

            RefreshHierarchy(go);
        }

        internal static void MarkPersistent(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_gameObject;
            if (go is null || go.m_destroyed || go.m_isAsset)
            {
                return;
            }

            if (go.m_transform.m_parent is not null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }

            SetSceneRecursive(go, s_persistentScene, false);
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (GameObject go in s_gameObjects.ToArray())
            {
                if (go.m_destroyed || go.m_isAsset || (!includeInactive && !go.activeInHierarchy))
                {
                    continue;
                }

                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }

                foreach (Component c in go.m_components.ToArray())
                {
                    if (!c.m_destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        /// <summary>
        /// Every live, active scene object's components of type T (for physics and Camera.main).
        /// </summary>
        internal static List<T> ActiveComponents<T>() where T : Component
        {
            var result = new List<T>();
            foreach (GameObject go in s_gameObjects)
            {
                if (go.m_destroyed || go.m_isAsset || !go.activeInHierarchy)
                {
                    continue;
                }

                foreach (Component c in go.m_components)
                {
                    if (!c.m_destroyed && c is T found)
                    {
                        result.Add(found);
                    }
                }
            }

            return result;
        }

        #endregion

        #region Activation messages

        private static bool Suppressed(GameObject go) => go.m_isAsset || go.m_awaitingBuild || go.m_destroyed;

        /// <summary>
        /// Brings one component's Awake/OnEnable/OnDisable up to date with its object's state.
        /// </summary>
        internal static void RefreshComponent(Component c)
        {
            GameObject go = c.m_gameObject;
            if (go is null || c.m_destroyed || Suppressed(go))
            {
                return;
            }

            if (go.activeInHierarchy)
            {
                if (!c.m_awoken)
                {
                    c.m_awoken = true;
                    if (c is MonoBehaviour)
                    {
                        SendMessage(c, "Awake");
                    }
                }

                if (c is Behaviour b && !c.m_destroyed && go.activeInHierarchy)
                {
                    if (b.m_enabled && !b.m_enabledSent)
                    {
                        b.m_enabledSent = true;
                        SendMessage(c, "OnEnable");
                    }
                    else if (!b.m_enabled && b.m_enabledSent)
                    {
                        b.m_enabledSent = false;
                        SendMessage(c, "OnDisable");
                    }
                }
            }
            else
            {
                if (c is Behaviour b && b.m_enabledSent)
                {
                    b.m_enabledSent = false;
                    SendMessage(c, "OnDisable");
                }

                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                }
            }
        }

        /// <summary>
        /// Brings every component of go and its descendants up to date, parents first.
        /// </summary>
        internal static void RefreshHierarchy(GameObject go)
        {
            if (Suppressed(go))
            {
                return;
            }

            foreach (Component c in go.m_components.ToArray())
            {
                RefreshComponent(c);
            }

            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                RefreshHierarchy(child.m_gameObject);
            }
        }

        #endregion

        #region Messages

        /// <summary>
        /// Finds an instance method by name through the class hierarchy, whatever its access; with an
        /// argument type, one taking that argument is preferred, then one taking none.
        /// </summary>
        internal static MethodInfo FindMethod(Type type, string name, Type argType)
        {
            var key = (type, name, argType);
            if (s_methods.TryGetValue(key, out MethodInfo cached))
            {
                return cached;
            }

            MethodInfo withArg = null;
            MethodInfo withoutArg = null;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }

                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 && withoutArg == null)
                    {
                        withoutArg = m;
                    }
                    else if (argType != null && ps.Length == 1 && withArg == null && ps[0].ParameterType.IsAssignableFrom(argType))
                    {
                        withArg = m;
                    }
                }

                if (withArg != null || (argType == null && withoutArg != null))
                {
                    break;
                }
            }

            MethodInfo found = withArg ?? withoutArg;
            s_methods[key] = found;
            return found;
        }

        /// <summary>
        /// Calls the named message on target if its class has it; an exception is logged, not thrown.
        /// Returns false when there is no such method.
        /// </summary>
        internal static bool SendMessage(Component target, string name, Type argType = null, object arg = null)
        {
            MethodInfo m = FindMethod(target.GetType(), name, argType);
            if (m == null)
            {
                return false;
            }

            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && target is MonoBehaviour mb)
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e, target.GetType().Name + "." + name);
            }

            return true;
        }

        /// <summary>
        /// Prints an exception as Unity's console does: one error line, then the exception.
        /// </summary>
        internal static void LogException(Exception e, string where)
        {
            Console.WriteLine("[Error] Exception in " + where + ": " + e.GetType().Name + ": " + e.Message);
            Console.WriteLine(e);
        }

        private static bool Runnable(MonoBehaviour mb)
        {
            GameObject go = mb.m_gameObject;
            return !mb.m_destroyed && go is not null && !Suppressed(go) && mb.m_enabled && go.activeInHierarchy;
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                List<MonoBehaviour> pending = s_behaviours.Where(b => !b.m_started && b.m_awoken && Runnable(b)).ToList();
                if (pending.Count == 0)
                {
                    return;
                }

                foreach (MonoBehaviour mb in pending)
                {
                    if (!mb.m_started && Runnable(mb))
                    {
                        mb.m_started = true;
                        SendMessage(mb, "Start");
                    }
                }
            }
        }

        private static void SendToStarted(string message)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (mb.m_started && Runnable(mb))
                {
                    SendMessage(mb, message);
                }
            }
        }

        /// <summary>
        /// Sends a message with one argument to every MonoBehaviour of an active scene object.
        /// </summary>
        internal static void SendToObject(GameObject go, string name, Type argType, object arg)
        {
            if (go is null || Suppressed(go) || !go.activeInHierarchy)
            {
                return;
            }

            foreach (Component c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour && !c.m_destroyed)
                {
                    SendMessage(c, name, argType, arg);
                }
            }
        }

        #endregion

        #region Invoke, animation events, Destroy

        internal static void ScheduleInvoke(MonoBehaviour target, string methodName, float delay)
        {
            s_invokes.Add(new InvokeEntry { Target = target, Method = methodName, Due = Now + delay });
        }

        private static void RunInvokes()
        {
            List<InvokeEntry> due = s_invokes.Where(e => e.Due <= s_time + TimeEpsilon).OrderBy(e => e.Due).ToList();
            foreach (InvokeEntry e in due)
            {
                s_invokes.Remove(e);
            }

            foreach (InvokeEntry e in due)
            {
                if (e.Target == null)
                {
                    continue;
                }

                if (!SendMessage(e.Target, e.Method))
                {
                    Debug.LogError("Trying to Invoke method: " + e.Target.GetType().Name + "." + e.Method + " couldn't be called.");
                }
            }
        }

        internal static void ScheduleAnimationEvent(Animator animator, string methodName, float delay)
        {
            s_animationEvents.Add(new AnimationEventEntry { Animator = animator, Method = methodName, Due = Now + delay });
        }

        private static void RunAnimationEvents()
        {
            List<AnimationEventEntry> due = s_animationEvents.Where(e => e.Due <= s_time + TimeEpsilon).OrderBy(e => e.Due).ToList();
            foreach (AnimationEventEntry e in due)
            {
                s_animationEvents.Remove(e);
            }

            foreach (AnimationEventEntry e in due)
            {
                Animator animator = e.Animator;
                if (animator == null)
                {
                    continue;
                }

                GameObject go = animator.m_gameObject;
                if (Suppressed(go) || !go.activeInHierarchy || !animator.enabled)
                {
                    continue;
                }

                bool received = false;
                foreach (Component c in go.m_components.ToArray())
                {
                    if (c is MonoBehaviour && !c.m_destroyed)
                    {
                        received |= SendMessage(c, e.Method);
                    }
                }

                if (!received)
                {
                    Debug.LogError("AnimationEvent '" + e.Method + "' on animated object '" + go.name + "' has no receiver!");
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj is null)
            {
                return;
            }

            GameObject go = obj as GameObject ?? (obj as Component)?.m_gameObject;
            if (go is not null && go.m_isAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }

            s_destroys.Add(new DestroyEntry { Target = obj, Due = Now + Math.Max(0f, delay) });
        }

        private static void RunDestroys()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                List<DestroyEntry> due = s_destroys.Where(e => e.Due <= s_time + TimeEpsilon).ToList();
                if (due.Count == 0)
                {
                    break;
                }

                foreach (DestroyEntry e in due)
                {
                    s_destroys.Remove(e);
                }

                foreach (DestroyEntry e in due)
                {
                    DestroyNow(e.Target);
                }
            }

            Compact();
        }

        private static void Compact()
        {
            s_gameObjects.RemoveAll(g => g.m_destroyed);
            s_assets.RemoveAll(g => g.m_destroyed);
            s_behaviours.RemoveAll(b => b.m_destroyed);
            s_coroutines.RemoveAll(c => c.m_done);
            s_invokes.RemoveAll(e => e.Target.m_destroyed);
        }

        /// <summary>
        /// Destroys at once: OnDisable and OnDestroy as applicable, then the object (with its children
        /// and components) is gone.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_destroyed)
            {
                return;
            }

            switch (obj)
            {
                case GameObject go:
                {
                    var all = new List<GameObject>();
                    CollectHierarchy(go, all);
                    foreach (GameObject g in all)
                    {
                        foreach (Component c in g.m_components.ToArray())
                        {
                            if (c is Behaviour b && b.m_enabledSent && !c.m_destroyed)
                            {
                                b.m_enabledSent = false;
                                SendMessage(c, "OnDisable");
                            }
                        }
                    }

                    foreach (GameObject g in all)
                    {
                        foreach (Component c in g.m_components.ToArray())
                        {
                            if (c is MonoBehaviour && c.m_awoken && !c.m_destroyed)
                            {
                                SendMessage(c, "OnDestroy");
                            }
                        }
                    }

                    go.m_transform.m_parent?.m_children.Remove(go.m_transform);
                    foreach (GameObject g in all)
                    {
                        MarkDestroyed(g);
                    }

                    break;
                }

                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;

                case Component c:
                {
                    if (c is Behaviour b && b.m_enabledSent)
                    {
                        b.m_enabledSent = false;
                        SendMessage(c, "OnDisable");
                    }

                    if (c is MonoBehaviour && c.m_awoken)
                    {
                        SendMessage(c, "OnDestroy");
                    }

                    c.m_gameObject?.m_components.Remove(c);
                    c.m_destroyed = true;
                    if (c is MonoBehaviour mb)
                    {
                        StopCoroutines(mb);
                    }

                    break;
                }

                default:
                    obj.m_destroyed = true;
                    break;
            }
        }

        private static void CollectHierarchy(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.m_transform.m_children)
            {
                CollectHierarchy(child.m_gameObject, all);
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.m_destroyed = true;
            foreach (Component c in go.m_components)
            {
                c.m_destroyed = true;
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                }
            }
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null.");
                return null;
            }

            GameObject go = owner.m_gameObject;
            if (go is null || owner.m_destroyed || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }

            var co = new Coroutine(owner, routine);
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_coroutines)
            {
                if (ReferenceEquals(co.m_owner, owner))
                {
                    co.m_done = true;
                }
            }
        }

        /// <summary>
        /// Runs the routine up to its next yield (nested IEnumerators run inside it).
        /// </summary>
        private static void Advance(Coroutine co)
        {
            while (!co.m_done)
            {
                IEnumerator top = co.m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e, "coroutine of " + co.m_owner.GetType().Name);
                    co.m_done = true;
                    return;
                }

                if (!moved)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0)
                    {
                        co.m_done = true;
                    }

                    continue;
                }

                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    co.m_stack.Push(nested);
                    continue;
                }

                co.m_waitFor = yielded;
                co.m_yieldFrame = s_frameCount;
                co.m_resumeAt = yielded is WaitForSeconds wait ? Now + wait.m_seconds : 0;
                return;
            }
        }

        private static bool Ready(Coroutine co)
        {
            switch (co.m_waitFor)
            {
                case WaitForSeconds _:
                    return s_frameCount > co.m_yieldFrame && s_time + TimeEpsilon >= co.m_resumeAt;
                case AsyncOperation op:
                    return op.isDone;
                case WWW www:
                    return www.isDone;
                case Coroutine other:
                    return other.m_done;
                default:
                    return s_frameCount > co.m_yieldFrame;
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done)
                {
                    continue;
                }

                MonoBehaviour owner = co.m_owner;
                if (owner == null || !owner.m_gameObject.activeInHierarchy)
                {
                    co.m_done = true;
                    continue;
                }

                if (Ready(co))
                {
                    Advance(co);
                }
            }

            s_coroutines.RemoveAll(c => c.m_done);
        }

        #endregion

        #region Scenes

        internal static Scene ActiveScene => new Scene(s_activeScene.Handle, s_activeScene.Name);

        internal static AsyncOperation QueueLoad(string name)
        {
            if (name == null || !s_builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return null;
            }

            var op = new AsyncOperation(name);
            s_pendingLoads.Add(op);
            return op;
        }

        private static void RunSceneActivations()
        {
            while (s_pendingLoads.Count > 0 && s_pendingLoads[0].allowSceneActivation)
            {
                AsyncOperation op = s_pendingLoads[0];
                s_pendingLoads.RemoveAt(0);
                ActivateScene(op.m_sceneName);
                op.isDone = true;
            }
        }

        /// <summary>
        /// A single-mode load: destroys the non-persistent root objects, runs the builder, sends
        /// Awake/OnEnable to the new objects, makes the scene active and raises the scene events.
        /// </summary>
        private static void ActivateScene(string name)
        {
            SceneData old = s_activeScene;
            foreach (GameObject go in s_gameObjects.ToArray())
            {
                if (!go.m_destroyed && !go.m_isAsset && go.m_transform.m_parent is null && go.m_scene != s_persistentScene)
                {
                    DestroyNow(go);
                }
            }

            Compact();

            var scene = new SceneData { Handle = ++s_lastSceneHandle, Name = name };
            s_buildingScene = scene;
            try
            {
                s_builders[name]?.Invoke();
            }
            catch (Exception e)
            {
                LogException(e, "the builder of scene " + name);
            }
            finally
            {
                s_buildingScene = null;
            }

            s_activeScene = scene;

            List<GameObject> built = s_gameObjects.Where(g => g.m_awaitingBuild).ToList();
            foreach (GameObject go in built)
            {
                go.m_awaitingBuild = false;
            }

            foreach (GameObject go in built)
            {
                if (go.m_destroyed)
                {
                    continue;
                }

                foreach (Component c in go.m_components.ToArray())
                {
                    RefreshComponent(c);
                }
            }

            var oldScene = new Scene(old.Handle, old.Name);
            var newScene = new Scene(scene.Handle, scene.Name);
            SceneManager.RaiseActiveSceneChanged(oldScene, newScene);
            SceneManager.RaiseSceneLoaded(newScene, LoadSceneMode.Single);
        }

        #endregion
    }

    /// <summary>
    /// A component that can be enabled and disabled.
    /// </summary>
    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_enabledSent;

        public Behaviour()
        {
        }

        /// <summary>
        /// Enabling or disabling sends OnEnable / OnDisable when the object is active.
        /// </summary>
        public bool enabled
        {
            // Unity's Behaviour also has isActiveAndEnabled, which this stub doesn't. A caller
            // must check enabled and the object's activeInHierarchy itself.
            get => m_enabled;
            set
            {
                if (m_enabled == value)
                {
                    return;
                }

                m_enabled = value;
                Engine.RefreshComponent(this);
            }
        }

        internal override void CopyEngineState(Component source)
        {
            m_enabled = ((Behaviour)source).m_enabled;
        }
    }

    /// <summary>
    /// Base class of scripts: gets messages (Awake, OnEnable, Start, Update, FixedUpdate, ...) by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;

        public MonoBehaviour()
        {
        }

        /// <summary>
        /// Calls the method called methodName (any access) after time seconds.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            // Unlike Unity, this stub has no CancelInvoke, InvokeRepeating or IsInvoking. A call
            // scheduled here can't be cancelled from script; it is skipped only when its target is
            // gone by the time it falls due.
            Engine.ScheduleInvoke(this, methodName, time);
        }

        /// <summary>
        /// Runs routine up to its first yield now, then resumes it frame by frame.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        /// <summary>
        /// Unity's MonoBehaviour can also stop a single routine with StopCoroutine, which this stub
        /// lacks. Here only all of a behaviour's coroutines can be stopped at once.
        /// </summary>
        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }
    }

    /// <summary>
    /// Base of the objects a coroutine can yield.
    /// </summary>
    public class YieldInstruction
    {
    }

    /// <summary>
    /// Yielded from a coroutine: resumes after the given seconds of game time.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    /// <summary>
    /// A scene load in progress; while allowSceneActivation is false the load is held.
    /// </summary>
    public sealed class AsyncOperation : YieldInstruction
    {
        internal readonly string m_sceneName;

        internal AsyncOperation(string sceneName)
        {
            m_sceneName = sceneName;
        }

        /// <summary>
        /// Unlike Unity's AsyncOperation, this stub has no progress, priority or completed event. A
        /// caller can only hold the load back with allowSceneActivation and watch isDone.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;

        public bool isDone { get; internal set; }
    }

    /// <summary>
    /// A running coroutine, as returned by StartCoroutine; it can be yielded to wait for its end.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_waitFor;
        internal int m_yieldFrame;
        internal double m_resumeAt;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_stack.Push(routine);
        }
    }

    /// <summary>
    /// Frame and physics time, driven by Engine.Step.
    /// </summary>
    public sealed class Time
    {
        /// <summary>
        /// This stub's Time has no timeScale, unscaledDeltaTime or maximumDeltaTime. Unity scales
        /// time and deltaTime by Time.timeScale, but here they advance exactly by the deltaTime
        /// passed to Engine.Step.
        /// </summary>
        public static float time => (float)Engine.Now;

        /// <summary>
        /// The frame's delta time (the fixed step inside FixedUpdate).
        /// </summary>
        public static float deltaTime => Engine.s_inFixedStep ? Engine.s_fixedDeltaTime : Engine.s_deltaTime;

        public static float smoothDeltaTime => Engine.s_inFixedStep ? Engine.s_fixedDeltaTime : Engine.s_smoothDeltaTime;

        public static float fixedDeltaTime
        {
            get => Engine.s_fixedDeltaTime;
            set => Engine.s_fixedDeltaTime = Math.Max(0.0001f, value);
        }

        public static float fixedTime => (float)Engine.s_fixedTime;

        public static int frameCount => Engine.s_frameCount;
    }
}

namespace UnityEngine.SceneManagement
{
    using UnityEngine.Events;

    /// <summary>
    /// How a scene is loaded.
    /// </summary>
    public enum LoadSceneMode
    {
        Single = 0,
        /// <summary>
        /// Additive is declared, but every load here runs in single mode. LoadSceneAsync takes no
        /// mode and sceneLoaded always reports Single, unlike Unity, which can load a scene
        /// additively.
        /// </summary>
        Additive = 1,
    }

    /// <summary>
    /// A loaded scene.
    /// </summary>
    public struct Scene
    {
        /// <summary>
        /// Only the name is exposed. Unity's Scene also offers buildIndex, path, isLoaded, IsValid
        /// and more, none of which this stub has.
        /// </summary>
        private readonly int m_handle;
        private readonly string m_name;

        internal Scene(int handle, string name)
        {
            m_handle = handle;
            m_name = name;
        }

        public string name => m_name;

        public override string ToString() => m_name;
    }

    /// <summary>
    /// Scene loading and the scene events.
    /// </summary>
    public class SceneManager
    {
        /// <summary>
        /// Unlike Unity's SceneManager, this stub has no LoadScene method and raises no
        /// sceneUnloaded event. The host loads a scene at once through Engine.LoadScene.
        /// </summary>
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => Engine.ActiveScene;

        /// <summary>
        /// Starts loading a registered scene; it activates on a later frame once allowSceneActivation
        /// is true. Null (and an error) for an unknown name.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.QueueLoad(sceneName);

        internal static void RaiseActiveSceneChanged(Scene previous, Scene next)
        {
            if (activeSceneChanged == null)
            {
                return;
            }

            foreach (UnityAction<Scene, Scene> handler in activeSceneChanged.GetInvocationList())
            {
                try
                {
                    handler(previous, next);
                }
                catch (Exception e)
                {
                    Engine.LogException(e, "activeSceneChanged handler " + handler.Method.Name);
                }
            }
        }

        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (sceneLoaded == null)
            {
                return;
            }

            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                try
                {
                    handler(scene, mode);
                }
                catch (Exception e)
                {
                    Engine.LogException(e, "sceneLoaded handler " + handler.Method.Name);
                }
            }
        }

        internal static void ResetEvents()
        {
            activeSceneChanged = null;
            sceneLoaded = null;
        }
    }
}
