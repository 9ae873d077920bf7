// Stands in for the engine's TextAsset: a text file loaded through Resources (.txt, .json, .xml).

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; } = "";
        public override string ToString() => text;
    }
}
