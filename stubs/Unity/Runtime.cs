// Stand-in for the Unity engine: time, input fed by the host, logging, stored data, resources, scenes and platform facts.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        internal static double s_Unscaled;
        internal static bool s_InFixed;

        public static float timeScale { get; set; } = 1;

        public static float deltaTime
        {
            get { return s_InFixed ? Engine.FrameTime : Engine.FrameTime * timeScale; }
        }

        public static float unscaledDeltaTime
        {
            get { return Engine.FrameTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)s_Unscaled; }
        }
    }

    public enum KeyCode
    {
        Escape,
        JoystickButton0,
        JoystickButton1,
        JoystickButton4,
        JoystickButton5
    }

    /// <summary>
    /// Set by the host between frames; a press or release counts in the next frame only.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static readonly Dictionary<KeyCode, int> s_DownFrame = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static bool s_Mouse;
        private static int s_MouseDownFrame;
        private static int s_MouseUpFrame;

        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key)
        {
            return s_Held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_DownFrame.TryGetValue(key, out int frame) && frame == Engine.s_Frame;
        }

        public static bool GetMouseButton(int button)
        {
            // The button number is ignored: every button reads one shared state, unlike Unity,
            // which tracks each mouse button separately.
            return s_Mouse;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return s_MouseDownFrame == Engine.s_Frame;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return s_MouseUpFrame == Engine.s_Frame;
        }

        public static float GetAxis(string axisName)
        {
            // An axis that was never set gives 0 in this stub; Unity throws an ArgumentException
            // for an axis missing from its input settings.
            return s_Axes.TryGetValue(axisName, out float value) ? value : 0;
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down && s_Held.Add(key))
            {
                s_DownFrame[key] = Engine.s_Frame + 1;
            }
            else if (!down)
            {
                s_Held.Remove(key);
            }
        }

        public static void SetMouseButton(bool down)
        {
            if (down != s_Mouse)
            {
                s_Mouse = down;
                if (down)
                {
                    s_MouseDownFrame = Engine.s_Frame + 1;
                }
                else
                {
                    s_MouseUpFrame = Engine.s_Frame + 1;
                }
            }
        }

        public static void SetAxis(string axisName, float value)
        {
            s_Axes[axisName] = value;
        }

        internal static void Clear()
        {
            s_Held.Clear();
            s_DownFrame.Clear();
            s_Axes.Clear();
            s_Mouse = false;
            s_MouseDownFrame = s_MouseUpFrame = -1;
            mousePosition = Vector3.zero;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[error] " + message);
        }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> s_Values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue)
        {
            return s_Values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            s_Values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return s_Values.ContainsKey(key);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>
    /// Reads the Resources folder copied beside the program: .txt files as text assets, .prefab
    /// placeholders as empty prefabs.
    /// </summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (s_Loaded.TryGetValue(path, out Object loaded) && loaded != null)
            {
                return loaded;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            if (File.Exists(file + ".txt"))
            {
                loaded = new TextAsset { name = name, text = File.ReadAllText(file + ".txt") };
            }
            else if (File.Exists(file + ".prefab"))
            {
                loaded = Engine.Prefab(name);
            }
            else
            {
                return null;
            }
            s_Loaded[path] = loaded;
            return loaded;
        }
    }

    public enum SystemLanguage
    {
        Chinese,
        ChineseSimplified,
        ChineseTraditional,
        English
    }

    public static class Application
    {
        /// <summary>
        /// Follows the machine's LANG setting.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
                // Any zh locale, a traditional one included, gives ChineseSimplified here, while
                // Unity can report ChineseTraditional.
                return lang.StartsWith("zh") ? SystemLanguage.ChineseSimplified : SystemLanguage.English;
            }
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            // Unity gives a generated device identifier, not the machine name.
            get { return Environment.MachineName; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Loads after the current frame, through the builder the host registered under that name.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.s_NextScene = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.s_Scene };
        }
    }
}

namespace UnityEngine.VR
{
    /// <summary>
    /// No headset is attached: a plain device stand-in.
    /// </summary>
    public static class VRDevice
    {
        public static string model
        {
            get { return "Stand-in HMD"; }
        }
    }
}
