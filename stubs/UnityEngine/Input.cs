// Stands in for the engine's Input (touch screen, back key, gyroscope). Here the host sets everything:
// Host.SetMouse/MouseDown/MouseUp/PressKey write the fields below; a down/up edge or a key press lasts
// one frame (Host.Frame calls EndFrame at the end of each frame); the button stays held between down and up.
// The gyroscope's attitude is settable.

namespace UnityEngine
{
    public static class Input
    {
        internal static Vector3 mouse;
        internal static bool held, downEdge, upEdge;
        internal static KeyCode? keyEdge;
        static readonly Gyroscope gyroscope = new Gyroscope();

        internal static void EndFrame()
        {
            downEdge = false;
            upEdge = false;
            keyEdge = null;
        }

        // For Host.Reset: nothing held, pointer at the origin, gyro at rest.
        internal static void Clear()
        {
            mouse = Vector3.zero;
            held = downEdge = upEdge = false;
            keyEdge = null;
            gyroscope.attitude = Quaternion.identity;
            gyroscope.enabled = false;
        }

        public static Vector3 mousePosition => mouse;

        // Only the primary button (0) is a finger here.
        public static bool GetMouseButtonDown(int button) => button == 0 && downEdge;
        public static bool GetMouseButton(int button) => button == 0 && (held || downEdge);
        public static bool GetMouseButtonUp(int button) => button == 0 && upEdge;

        public static bool GetKeyDown(KeyCode key) => keyEdge == key;

        public static Gyroscope gyro => gyroscope;
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get; set; } = Quaternion.identity;
    }
}
