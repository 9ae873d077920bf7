// Stands in for the engine's ColorUtility: colours to and from HTML hex strings
// ("#RGB", "#RGBA", "#RRGGBB", "#RRGGBBAA"; channels rounded to bytes).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Converts colours to and from hex strings that start with '#'. Names such as "red", which
    /// Unity's TryParseHtmlString also accepts, return false here.
    /// </summary>
    public static class ColorUtility
    {
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0f, 0f, 0f, 0f);
            if (string.IsNullOrEmpty(htmlString) || htmlString[0] != '#') return false;
            string hex = htmlString.Substring(1);
            if (hex.Length == 3 || hex.Length == 4)
            {
                string wide = "";
                foreach (char c in hex) wide += new string(c, 2);
                hex = wide;
            }
            if (hex.Length != 6 && hex.Length != 8) return false;
            if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v)) return false;
            if (hex.Length == 6) v = (v << 8) | 0xFF;
            color = new Color(((v >> 24) & 0xFF) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
            return true;
        }

        public static string ToHtmlStringRGB(Color color) => Byte(color.r) + Byte(color.g) + Byte(color.b);

        public static string ToHtmlStringRGBA(Color color) => Byte(color.r) + Byte(color.g) + Byte(color.b) + Byte(color.a);

        static string Byte(float f) => ((int)Math.Round(Mathf.Clamp01(f) * 255f, MidpointRounding.ToEven)).ToString("X2");
    }
}
