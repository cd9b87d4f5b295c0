// Stand-in for Unity's Application, RuntimePlatform, Screen and Time (engine stand-in: plain, called members only).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static void LoadLevel(string name) { Player.LoadLevel(name); }
        public static string loadedLevelName { get; internal set; } = "";
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return Player.Platform; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath { get { return Folder("persistent"); } }
        // On Android the streaming assets sit inside the package: a URL that only WWW reads.
        public static string streamingAssetsPath { get { return (platform == RuntimePlatform.Android ? "file://" : "") + Folder("streaming"); } }

        static string Folder(string sub)
        {
            string path = Path.GetFullPath(Path.Combine(Player.DataRoot, sub)).TrimEnd(Path.DirectorySeparatorChar);
            Directory.CreateDirectory(path);
            return path;
        }

        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        // Draws nothing: writes a blank 1x1 PNG. A relative name is taken from the working directory
        // on desktop players and from persistentDataPath on phones, as Unity does.
        public static void CaptureScreenshot(string filename)
        {
            bool phone = platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
            string path = phone ? Path.Combine(persistentDataPath, filename) : Path.GetFullPath(filename);
            File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII="));
            Console.WriteLine("CaptureScreenshot: " + path);
        }
    }

    public enum RuntimePlatform
    {
        WindowsPlayer = 2, IPhonePlayer = 8, Android = 11
    }

    public static class Screen
    {
        public static int width { get { return Player.ScreenWidth; } }
        public static int height { get { return Player.ScreenHeight; } }
        public static bool lockCursor { get; set; }
    }

    // One frame is 1/60 s of real time; game time is scaled by timeScale. FixedUpdate steps are 1/60 s of game time.
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get { return 1f / 60f; } }
        public static float deltaTime { get { return Player.s_InFixed ? fixedDeltaTime : fixedDeltaTime * timeScale; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float time { get { return (float)(Player.s_InFixed ? Player.s_FixedTime : Player.s_Time); } }
        public static float realtimeSinceStartup { get { return (float)Player.s_Realtime; } }
    }
}
