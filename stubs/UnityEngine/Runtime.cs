// Stand-in for Unity's engine (not Unity itself): time, input, application, screen, debug, scenes.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 1f / 60f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        None, Space, Escape, UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, LeftControl, Q, R, S
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Host.KeyHeld(key); }
        public static bool GetKeyDown(KeyCode key) { return Host.KeyDown(key); }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>Setting STREAMING_ASSETS_PATH; default: the repository's StreamingAssets folder.</summary>
        public static string streamingAssetsPath
        {
            get { return Environment.GetEnvironmentVariable("STREAMING_ASSETS_PATH") ?? FindUp("StreamingAssets"); }
        }

        /// <summary>Setting PERSISTENT_DATA_PATH; default: ~/.config/unity3d/Assembly-CSharp.</summary>
        public static string persistentDataPath
        {
            get
            {
                return Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "Assembly-CSharp");
            }
        }

        static string FindUp(string folder)
        {
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, folder))) return Path.Combine(dir.FullName, folder);
            return Path.Combine(Directory.GetCurrentDirectory(), folder);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values that only SetResolution changes; Unity's report the real screen
        /// or window size.
        /// </summary>
        public static int width = 1920, height = 1080;
        public static bool fullScreen = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to standard output, whereas Unity writes them to its console and player log.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Host.PendingLoad = sceneName; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { Scene = sceneName };
            Host.Loads.Add(op);
            return op;
        }
    }
}

namespace UnityEngine
{
    /// <summary>Progress reaches 0.9 over three frames, waits for allowSceneActivation, then loads and reaches 1.</summary>
    public class AsyncOperation
    {
        internal string Scene;
        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
    }
}
