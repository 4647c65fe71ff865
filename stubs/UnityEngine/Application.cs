// Stand-in for Unity's engine: Application, Time, Screen and Debug.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// The platforms Unity reports.
    /// </summary>
    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }

    /// <summary>
    /// The languages Unity reports, with Unity's numbers.
    /// </summary>
    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
        Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
        Greek = 16, Hebrew = 17, Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22,
        Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29,
        Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36,
        Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42,
    }

    /// <summary>
    /// How the device reaches the internet.
    /// </summary>
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    /// <summary>
    /// An error raised by the engine.
    /// </summary>
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Paths, platform and quitting.
    /// </summary>
    public static class Application
    {
        internal static bool s_bQuit = false;

        /// <summary>
        /// True: the host plays the game as the editor's play mode does, so GameBehaviour.OnApplicationQuit
        /// does not kill the process and the host exits by itself.
        /// </summary>
        public static bool isEditor { get { return true; } }

        /// <summary>
        /// The folder named by GAME_DATA_DIR, else ./save under the working folder (created on use).
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Directory.GetCurrentDirectory(), "save");
                }
                dir = Path.GetFullPath(dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Assets", "StreamingAssets"); }
        }

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        /// <summary>
        /// English unless GAME_LANGUAGE names another SystemLanguage.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage lang;
                string name = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
                if (!string.IsNullOrEmpty(name) && Enum.TryParse(name, true, out lang))
                {
                    return lang;
                }
                return SystemLanguage.English;
            }
        }

        public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        /// <summary>
        /// Sends OnApplicationQuit to every live script once, saves PlayerPrefs, and marks the quit for the host.
        /// </summary>
        public static void Quit()
        {
            if (s_bQuit)
            {
                return;
            }
            s_bQuit = true;
            foreach (MonoBehaviour b in World.LiveBehaviours())
            {
                if (!b.m_bDestroyed)
                {
                    Messages.Call(b, "OnApplicationQuit");
                }
            }
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Frame time. Each frame lasts 0.02 s of unscaled time; timeScale scales time and deltaTime.
    /// </summary>
    public static class Time
    {
        private static double s_time = 0;
        private static double s_fixedTime = 0;
        private static double s_unscaledTime = 0;
        private static float s_deltaTime = 0f;
        private static float s_fixedDeltaTime = 0.02f;
        private static float s_timeScale = 1f;
        private static int s_frameCount = 0;
        private static bool s_bInFixed = false;

        public static float time { get { return (float)(s_bInFixed ? s_fixedTime : s_time); } }
        public static float deltaTime { get { return s_bInFixed ? s_fixedDeltaTime : s_deltaTime; } }
        public static float unscaledTime { get { return (float)s_unscaledTime; } }
        public static int frameCount { get { return s_frameCount; } }

        public static float fixedDeltaTime
        {
            get { return s_fixedDeltaTime; }
            set { s_fixedDeltaTime = Math.Max(value, 0.0001f); }
        }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = Math.Max(value, 0f); }
        }

        internal static void BeginFrame(float dt)
        {
            s_frameCount++;
            s_unscaledTime += dt;
            s_deltaTime = dt * s_timeScale;
            s_time += s_deltaTime;
        }

        /// <summary>
        /// True while another fixed step fits in the time that has passed; time then reads the fixed time.
        /// </summary>
        internal static bool NextFixedStep()
        {
            if (s_fixedTime + s_fixedDeltaTime <= s_time + 1E-06)
            {
                s_fixedTime += s_fixedDeltaTime;
                s_bInFixed = true;
                return true;
            }
            s_bInFixed = false;
            return false;
        }

        internal static void EndFixedSteps()
        {
            s_bInFixed = false;
        }

        internal static void Reset()
        {
            s_time = 0;
            s_fixedTime = 0;
            s_unscaledTime = 0;
            s_deltaTime = 0f;
            s_fixedDeltaTime = 0.02f;
            s_timeScale = 1f;
            s_frameCount = 0;
            s_bInFixed = false;
        }
    }

    /// <summary>
    /// The screen size: a 1136x640 landscape phone.
    /// </summary>
    public static class Screen
    {
        public static int width { get { return 1136; } }
        public static int height { get { return 640; } }
    }

    /// <summary>
    /// Writes log lines to standard output.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("Log: " + message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }
    }
}
