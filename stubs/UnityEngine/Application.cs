// Stands in for the engine's Application (the app and its platform). Here: an editor-like host
// (isEditor true, so no Android bridge is called), systemLanguage Turkish when the environment's LANG
// starts with "tr" else English, version "1.0", OpenURL prints the address, persistentDataPath from
// PERSISTENT_DATA_PATH or a folder under the home folder (created). Partial: the scene side adds loadedLevelName.
using System;
using System.IO;

namespace UnityEngine
{
    public static partial class Application
    {
        public static bool isEditor => true;

        public static string version => "1.0";

        public static int targetFrameRate { get; set; } = -1;

        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                return lang.StartsWith("tr", StringComparison.OrdinalIgnoreCase) ? SystemLanguage.Turkish : SystemLanguage.English;
            }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".wordgame", "data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }
}
