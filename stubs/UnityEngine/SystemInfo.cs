// Stands in for the engine's SystemInfo (facts about the device). Here: a fixed model and this host's OS.
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel => "Desktop host";
        public static string operatingSystem => RuntimeInformation.OSDescription;
    }
}
