// Splash: the camera carries Splash, which fades the logo in, picks the language and opens Menu after 2 s.
using UnityEngine;
using UnityEngine.UI;

public static class SplashScene
{
	public static void Build()
	{
		GameObject cam = Make.Camera(typeof(Splash));
		GameObject canvas = Make.Canvas();
		cam.GetComponent<Splash>().logo = Make.Image("Logo", canvas.transform, 0f);
	}
}
