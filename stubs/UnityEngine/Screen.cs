// Stands in for the engine's Screen. Here: a 1080x1920 portrait phone unless the host sets another size;
// sleepTimeout is only kept.

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
}
