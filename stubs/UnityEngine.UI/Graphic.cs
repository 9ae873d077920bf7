// Stands in for the engine's UI graphics (Graphic, Text, Image). Nothing is drawn here: each keeps the values
// the game reads and writes (colour, raycast flag, text, sprite, fill), and tweens change them.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		float fill = 1f;

		public Sprite sprite;

		// Kept between 0 and 1, as the engine does.
		public float fillAmount
		{
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}
	}
}
