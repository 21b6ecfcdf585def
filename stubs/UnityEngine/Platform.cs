// Plain stand-in for the Unity engine: Input, Application, PlayerPrefs, Debug, Cursor, WWW, the Android bridge, attributes and enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    #region Input

    /// <summary>
    /// Keyboard, mouse and axes as the host sets them through Engine.SetKey and friends. A key or
    /// button counts as pressed or released during exactly the one frame after the change.
    /// </summary>
    public sealed class Input
    {
        private const float AxisSpeed = 3f;

        private static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
        private static readonly Dictionary<KeyCode, int> s_keyDownFrame = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<KeyCode, int> s_keyUpFrame = new Dictionary<KeyCode, int>();
        private static readonly HashSet<int> s_buttons = new HashSet<int>();
        private static readonly Dictionary<int, int> s_buttonDownFrame = new Dictionary<int, int>();
        private static readonly Dictionary<string, float> s_axisTargets = new Dictionary<string, float>();
        private static readonly Dictionary<string, float> s_axisValues = new Dictionary<string, float>();
        private static Vector3 s_mousePosition;

        /// <summary>
        /// The mouse position in screen pixels.
        /// </summary>
        public static Vector3 mousePosition => s_mousePosition;

        /// <summary>
        /// The axis value, moving towards what the host set at 3 units per second (snapping through 0
        /// when the direction changes).
        /// </summary>
        public static float GetAxis(string axisName)
        {
            return s_axisValues.TryGetValue(axisName, out float value) ? value : 0f;
        }

        public static bool GetKey(KeyCode key) => s_keys.Contains(key);

        public static bool GetKeyDown(KeyCode key) =>
            s_keyDownFrame.TryGetValue(key, out int frame) && frame == Time.frameCount;

        public static bool GetKeyUp(KeyCode key) =>
            s_keyUpFrame.TryGetValue(key, out int frame) && frame == Time.frameCount;

        public static bool GetMouseButton(int button) => s_buttons.Contains(button);

        public static bool GetMouseButtonDown(int button) =>
            s_buttonDownFrame.TryGetValue(button, out int frame) && frame == Time.frameCount;

        #region Host side

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down ? s_keys.Add(key) : s_keys.Remove(key))
            {
                (down ? s_keyDownFrame : s_keyUpFrame)[key] = Time.frameCount + 1;
            }
        }

        internal static void SetMouseButton(int button, bool down)
        {
            if (down ? s_buttons.Add(button) : s_buttons.Remove(button))
            {
                if (down)
                {
                    s_buttonDownFrame[button] = Time.frameCount + 1;
                }
            }
        }

        internal static void SetAxis(string name, float value)
        {
            s_axisTargets[name] = value;
            if (!s_axisValues.ContainsKey(name))
            {
                s_axisValues[name] = 0f;
            }
        }

        internal static void SetMousePosition(Vector3 position)
        {
            s_mousePosition = position;
        }

        /// <summary>
        /// Moves each axis towards its target for a frame of dt seconds.
        /// </summary>
        internal static void Advance(float dt)
        {
            foreach (KeyValuePair<string, float> pair in s_axisTargets)
            {
                float current = s_axisValues[pair.Key];
                float target = pair.Value;
                if (target != 0f && current != 0f && Math.Sign(target) != Math.Sign(current))
                {
                    current = 0f;
                }

                float step = AxisSpeed * dt;
                current = Math.Abs(target - current) <= step ? target : current + Math.Sign(target - current) * step;
                s_axisValues[pair.Key] = current;
            }
        }

        internal static void ResetState()
        {
            s_keys.Clear();
            s_keyDownFrame.Clear();
            s_keyUpFrame.Clear();
            s_buttons.Clear();
            s_buttonDownFrame.Clear();
            s_axisTargets.Clear();
            s_axisValues.Clear();
            s_mousePosition = Vector3.zero;
        }

        #endregion
    }

    /// <summary>
    /// Keyboard keys, with Unity's values.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
    }

    #endregion

    #region Application, platform

    /// <summary>
    /// The platform a player runs on, with Unity's values.
    /// </summary>
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17,
    }

    /// <summary>
    /// How the internet can be reached.
    /// </summary>
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    /// <summary>
    /// The running application: platform (Engine.Platform), OpenURL (printed), Quit (Engine.QuitRequested).
    /// </summary>
    public sealed class Application
    {
        public static RuntimePlatform platform => Engine.Platform;

        /// <summary>
        /// Always reachable here; a real request (WWW) tells whether the internet answers.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// There is no browser: prints "OpenURL: url" to standard output.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        /// <summary>
        /// Sets Engine.QuitRequested and raises Engine.QuitCalled.
        /// </summary>
        public static void Quit()
        {
            Engine.RequestQuit();
        }
    }

    /// <summary>
    /// Cursor image and visibility; the texture last set is kept for the host.
    /// </summary>
    public class Cursor
    {
        public static bool visible { get; set; } = true;

        /// <summary>
        /// The texture last given to SetCursor (for the host's dump).
        /// </summary>
        public static Texture2D Current { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Current = texture;
        }

        internal static void ResetState()
        {
            visible = true;
            Current = null;
        }
    }

    /// <summary>
    /// How the cursor is drawn.
    /// </summary>
    public enum CursorMode
    {
        Auto = 0,
        ForceSoftware = 1,
    }

    #endregion

    #region PlayerPrefs, Debug

    /// <summary>
    /// Saved strings, kept in the JSON file Engine.PrefsPath (written on every Set, read on first use).
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> s_values;

        /// <summary>
        /// The value for key, or "" when there is none.
        /// </summary>
        public static string GetString(string key)
        {
            Load();
            return s_values.TryGetValue(key, out string value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            Load();
            s_values[key] = value ?? "";
            string path = Engine.PrefsPath;
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            try
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                if (!string.IsNullOrEmpty(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                File.WriteAllText(path, JsonSerializer.Serialize(s_values));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Debug.LogError("PlayerPrefs could not be saved to " + path + ": " + e.Message);
            }
        }

        private static void Load()
        {
            if (s_values != null)
            {
                return;
            }

            s_values = new Dictionary<string, string>();
            string path = Engine.PrefsPath;
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return;
            }

            try
            {
                s_values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? s_values;
            }
            catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
            {
                Debug.LogWarning("PlayerPrefs could not be read from " + path + ": " + e.Message);
            }
        }

        /// <summary>
        /// Forgets the values in memory; the next use reads Engine.PrefsPath again.
        /// </summary>
        internal static void Unload()
        {
            s_values = null;
        }
    }

    /// <summary>
    /// Console output: one line per message on standard output.
    /// </summary>
    public sealed class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(Text(message));
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("[Warning] " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[Error] " + Text(message));
        }

        private static string Text(object message) => message?.ToString() ?? "Null";
    }

    #endregion

    #region WWW, Android bridge

    /// <summary>
    /// An HTTP GET started at construction; yield it in a coroutine to wait for the answer.
    /// </summary>
    public class WWW
    {
        private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private volatile bool m_done;
        private volatile string m_error;

        public WWW(string url)
        {
            Task.Run(() => Fetch(url));
        }

        private async Task Fetch(string url)
        {
            try
            {
                using HttpResponseMessage response = await s_client.GetAsync(url).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_error = e.Message;
            }
            finally
            {
                m_done = true;
            }
        }

        /// <summary>
        /// Null while running and on success; the error text otherwise.
        /// </summary>
        public string error => m_done ? m_error : null;

        public bool isDone => m_done;
    }

    /// <summary>
    /// A Java object seen through the Android bridge. The bridge only knows the chain that reads
    /// Settings.Secure "android_id" (answered with Engine.AndroidId); anything else gives default.
    /// </summary>
    public class AndroidJavaObject
    {
        internal readonly string m_name;

        internal AndroidJavaObject(string name)
        {
            m_name = name;
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            if (m_name == "currentActivity" && methodName == "getContentResolver" && typeof(ReturnType) == typeof(AndroidJavaObject))
            {
                return (ReturnType)(object)new AndroidJavaObject("contentResolver");
            }

            return default;
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (m_name == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject("currentActivity");
            }

            return default;
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            bool secureId = m_name == "android.provider.Settings$Secure" && methodName == "getString"
                && args != null && args.Length == 2
                && args[0] is AndroidJavaObject resolver && resolver.m_name == "contentResolver"
                && (args[1] as string) == "android_id";
            if (secureId && typeof(ReturnType) == typeof(string))
            {
                return (ReturnType)(object)Engine.AndroidId;
            }

            return default;
        }
    }

    /// <summary>
    /// A Java class seen through the Android bridge.
    /// </summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    #endregion

    #region Attributes

    /// <summary>
    /// Base of the inspector attributes on fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    /// <summary>
    /// A header above a field in the inspector.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    /// <summary>
    /// Space above a field in the inspector.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute
    {
        public readonly float height;

        public SpaceAttribute(float height)
        {
            this.height = height;
        }
    }

    /// <summary>
    /// Hides a (still serialized) field in the inspector.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class HideInInspector : Attribute
    {
    }

    /// <summary>
    /// Makes a non-public field serialized (copied by Instantiate).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>
    /// AddComponent adds the named component first when it is missing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    #endregion
}
