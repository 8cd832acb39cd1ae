// Stand-in for the Unity engine's UnityEngine.Application, RuntimePlatform, Screen, Cursor and
// CursorMode: the data folder, quitting, the URL opener, the platform, the frame-rate setting and
// the screen size. The stand-in draws no pixels: the screen is 0 by 0 and the cursor shows nothing.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
        WindowsEditor,
        IPhonePlayer,
        LinuxPlayer
    }

    public static class Application
    {
        private static string dataPath;

        internal static void Clear()
        {
            dataPath = null;
        }

        /// <summary>
        /// The folder for the game's files: UNITY_PERSISTENT_DATA_PATH if set, else "Client" under the
        /// user's local data folder. It is created when first asked for.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(path))
                    {
                        path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Client");
                    }
                    Directory.CreateDirectory(path);
                    dataPath = path;
                }
                return dataPath;
            }
        }

        /// <summary>This player runs on Linux: none of the code's Windows, macOS or iPhone branches apply.</summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static bool runInBackground { get; set; }

        public static int targetFrameRate { get; set; }

        /// <summary>Asks the host to end.</summary>
        public static void Quit()
        {
            World.quitRequested = true;
        }

        /// <summary>There is no browser: the address is printed to standard output.</summary>
        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("[OpenURL] " + url);
        }

        /// <summary>Loads the scene of that name at the end of the current frame.</summary>
        public static void LoadLevelAsync(string levelName)
        {
            World.RequestLoad(levelName);
        }
    }

    /// <summary>There is no screen: its size is 0 by 0.</summary>
    public static class Screen
    {
        public static int width
        {
            get { return 0; }
        }

        public static int height
        {
            get { return 0; }
        }
    }

    public enum CursorMode
    {
        Auto = 0
    }

    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
        }
    }
}
