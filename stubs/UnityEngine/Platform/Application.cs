// Stand-in for UnityEngine.Application, Handheld and QualitySettings (not Unity's code): a Linux
// player in English; saves go to GAME_DATA_DIR; OpenURL and Vibrate print what they would do.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
        Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
        Greek = 16, Hebrew = 17, Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22,
        Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29,
        Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36,
        Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    public static class Application
    {
        static RuntimePlatform currentPlatform = RuntimePlatform.LinuxPlayer;

        static Application()
        {
            Engine.Resetting += () => currentPlatform = RuntimePlatform.LinuxPlayer;
        }

        public static RuntimePlatform platform => currentPlatform;
        public static bool isPlaying => true;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static int targetFrameRate = -1;

        // Tests only: play as another platform (Engine.Reset goes back to LinuxPlayer).
        public static void SetPlatformForTests(RuntimePlatform value) { currentPlatform = value; }

        // GAME_DATA_DIR, else GameData in the user's local application data; made if missing.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url) { Engine.Print("open: " + url); }
    }

    public static class Handheld
    {
        public static void Vibrate() { Engine.Print("vibrate"); }
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }
}
