// Stands in for the engine's Sprite: an image asset. Nothing is drawn here, so a sprite is a blank
// placeholder that keeps only its name (the image file's name).

namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
