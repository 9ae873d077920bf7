// Stand-in for the engine's Camera: an orthographic camera (size 5, half the screen's height in world
// units) looking along z from its transform's position. Here: Camera.main is the first enabled camera on an
// active object; ScreenToWorldPoint/WorldToScreenPoint map the Screen's pixels (1080x1920 by default).
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                foreach (Component c in Host.Components())
                    if (c is Camera cam && cam.isActiveAndEnabled) return cam;
                return null;
            }
        }

        float UnitsPerPixel => orthographicSize * 2f / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * UnitsPerPixel,
                c.y + (position.y - Screen.height / 2f) * UnitsPerPixel, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / UnitsPerPixel + Screen.width / 2f,
                (position.y - c.y) / UnitsPerPixel + Screen.height / 2f, position.z - c.z);
        }
    }
}
