// Stand-in for UnityEngine's Application, Screen, QualitySettings, Debug, GUI.Button and
// SerializeField: folders come from the environment (GAMES_ROOT, GAMES_DATA), the rest are settings.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>The repository root: GAMES_ROOT, else the first folder up from the working directory
        /// or the program holding Resources/ and src/Games.csproj (stand-in only).</summary>
        public static string RootPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("GAMES_ROOT");
                if (!string.IsNullOrEmpty(env))
                {
                    return Path.GetFullPath(env);
                }
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                {
                    for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                    {
                        if (Directory.Exists(Path.Combine(d.FullName, "Resources")) && File.Exists(Path.Combine(d.FullName, "src", "Games.csproj")))
                        {
                            return d.FullName;
                        }
                    }
                }
                return Directory.GetCurrentDirectory();
            }
        }

        /// <summary>GAMES_DATA, else "saves" under the working directory; created on access.</summary>
        public static string persistentDataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("GAMES_DATA");
                string path = Path.GetFullPath(string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "saves") : env);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath
        {
            // Unity builds this path from the player's data folder; here it sits under RootPath.
            get { return Path.Combine(RootPath, "StreamingAssets"); }
        }

        public static string version { get; set; } = "1.0";

        /// <summary>
        /// Settable here and starting at local-area reach; Unity's property is read-only and
        /// reports the device's network.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static bool runInBackground { get; set; }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Runs OnApplicationQuit everywhere, saves PlayerPrefs and raises EngineLoop.QuitRequested.</summary>
        public static void Quit()
        {
            EngineLoop.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            EngineLoop.RaiseQuit();
        }

        internal static void ResetSettings()
        {
            version = "1.0";
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            runInBackground = false;
            targetFrameRate = -1;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Stays 720 by 1280 until SetResolution is called; Unity reports the real display size.
        /// </summary>
        public static int width { get; private set; } = 720;

        public static int height { get; private set; } = 1280;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        /// <summary>
        /// The fullscreen flag is ignored; only the reported width and height change.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    /// <summary>Writes to standard error only when GAMES_LOG=1; errors are also kept in EngineLoop.Errors.</summary>
    public static class Debug
    {
        private static void Write(string level, object message)
        {
            if (Environment.GetEnvironmentVariable("GAMES_LOG") == "1")
            {
                Console.Error.WriteLine("[" + level + "] " + message);
            }
        }

        public static void Log(object message)
        {
            Write("log", message);
        }

        public static void LogWarning(object message)
        {
            Write("warning", message);
        }

        public static void LogError(object message)
        {
            EngineLoop.Errors.Add(Convert.ToString(message));
            Write("error", message);
        }

        public static void LogException(Exception exception)
        {
            EngineLoop.Errors.Add(exception.ToString());
            Write("exception", exception);
        }
    }

    /// <summary>Immediate-mode GUI: a Button returns true once after GUI.Press with its label.</summary>
    public static class GUI
    {
        private static readonly HashSet<string> _pressed = new HashSet<string>();

        /// <summary>Presses the button labelled text in the next OnGUI (stand-in only).</summary>
        public static void Press(string text)
        {
            _pressed.Add(text);
        }

        /// <summary>
        /// The position is ignored: the first Button drawn with a pressed label in that OnGUI takes
        /// the press and returns true, and later ones with the same label return false.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            return _pressed.Remove(text);
        }

        /// <summary>
        /// A press that no Button took during the frame is dropped, so it cannot fire in a later
        /// frame.
        /// </summary>
        internal static void EndFrame()
        {
            _pressed.Clear();
        }

        internal static void Reset()
        {
            _pressed.Clear();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
