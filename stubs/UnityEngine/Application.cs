// Stand-in for the Unity engine: UnityEngine.Application, running as the Linux editor over the repository's src/Assets.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string s_dataPath;
        internal static bool s_quitRequested;

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Fixed here: always the editor, never a web player, always playing, on the Linux editor;
        /// in Unity these follow where the code runs.
        /// </summary>
        public static bool isEditor { get { return true; } }
        public static bool isWebPlayer { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxEditor; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string unityVersion { get { return "4.6.0f3"; } }
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; }

        /// <summary>The repository's src/Assets, found by walking up from the program's folder.</summary>
        public static string dataPath
        {
            get
            {
                if (s_dataPath != null) return s_dataPath;
                for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                    if (Directory.Exists(Path.Combine(dir.FullName, "src", "Assets")))
                        return s_dataPath = Path.Combine(dir.FullName, "src", "Assets").Replace('\\', '/');
                return s_dataPath = Path.Combine(AppContext.BaseDirectory, "Assets").Replace('\\', '/');
            }
        }

        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(Path.GetTempPath(), "unity-persistent-data").Replace('\\', '/');
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string temporaryCachePath { get { return Path.GetTempPath().Replace('\\', '/'); } }

        public static void LoadLevel(string name) { PlayerLoop.LoadLevel(name); }

        /// <summary>
        /// Loads at once before returning here; in Unity the load runs in the background and the
        /// operation reports its progress.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            PlayerLoop.LoadLevel(name);
            return new AsyncOperation();
        }

        public static void Quit() { s_quitRequested = true; }
        public static void CancelQuit() { PlayerLoop.s_quitCancelled = true; }

        /// <summary>
        /// Only logs here; in a Unity web player this calls a function on the page.
        /// </summary>
        public static void ExternalCall(string functionName, params object[] args)
        {
            Debug.Log("Application.ExternalCall " + functionName + "(" + string.Join(", ", args) + "): no page around the player");
        }

        public static void ExternalEval(string script) { Debug.Log("Application.ExternalEval " + script + ": no page around the player"); }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }
    }
}
