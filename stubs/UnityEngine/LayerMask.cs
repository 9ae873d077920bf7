// Stands in for the engine's LayerMask: a bit mask of layers (bit n = layer n), an int in disguise.

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

        public override string ToString() => value.ToString();
    }
}
