// The scene of the effects and helpers (the example's name "Misc"):
// - "Atom" (ParticleAnimator) sends particles from "ParticlePool" to and from the circles "Near1" and "Near2"
//   (within its diameter 3; "Far" is not), one every 0.5 s each, alternately out and in;
// - "StarCreator" sends a shooting star (a clone of Resources/StarEffect) every 8-25 s;
// - "Effect" (a looped effect) stops itself after 2.5 s; "RandomDir" turns to a random direction about z
//   (its child "Tip" shows it);
// - "Background" (InputGyroExample) follows the gyroscope ("gyro X Y");
// - "Canvas/Panel" (UIPanelScaler) and "Canvas/LevelsScrollPanel" (MenuUIScaler on "Canvas") shrink on
//   screens narrower than 0.56 width/height;
// - "HasSetCheck" prints whether "kalp" can be spelled from "kaplan";
// - "GameData" (GameDataController) loads Data.json on start and saves it when destroyed (quit);
// - "UserLevelController" (persistent) looks up packages: "call UserLevelController
//   UserLevelController.GetPackageName 7";
// - "OtherSounds": "call OtherSounds OtherSounds.PlaySound 3" (only when the sound setting is on);
// - "CharacterPool" (persistent) holds letter tiles; "Canvas/TakeLetter" takes one onto "Canvas/Letters",
//   "Canvas/ReturnLetter" gives the first one there back to the pool;
// - "SampleClass" holds sample values; the camera carries MouseCameraMove.
using UnityEngine;
using UnityEngine.UI;

public static class MiscScene
{
	public static void Build()
	{
		Make.Camera(typeof(MouseCameraMove));

		BuildParticles();
		BuildEffects();
		Transform canvas = BuildScalers();
		BuildHelpers();
		BuildCharacterPool(canvas);
	}

	static void BuildParticles()
	{
		GameObject pool = Make.Obj("ParticlePool", null);
		At(pool.transform, 0f, -4.5f);
		for (int i = 0; i < 10; i++)
		{
			Make.Obj("Particle", pool.transform, typeof(SpriteRenderer)).SetActive(false);
		}

		GameObject atom = Make.Obj("Atom", null, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(ParticleAnimator));
		At(atom.transform, 0f, 1f);
		atom.GetComponent<CircleCollider2D>().radius = 0.3f;
		ParticleAnimator animator = atom.GetComponent<ParticleAnimator>();
		animator.particlePool = pool.transform;
		animator.diameter = 3f;
		animator.duration = 0.45f;
		animator.rate = 0.5f;

		Near("Near1", 2f, 1f);
		Near("Near2", -1.5f, 2.5f);
		Near("Far", 0f, -3f);
	}

	static void Near(string name, float x, float y)
	{
		GameObject go = Make.Obj(name, null, typeof(SpriteRenderer), typeof(CircleCollider2D));
		At(go.transform, x, y);
		go.GetComponent<CircleCollider2D>().radius = 0.3f;
	}

	static void BuildEffects()
	{
		StarCreator stars = Make.Obj("StarCreator", null, typeof(StarCreator)).GetComponent<StarCreator>();
		stars.xLeft = -2f;
		stars.xRight = 2f;
		stars.yDown = 2f;
		stars.yUp = 4.5f;

		GameObject effect = Make.Obj("Effect", null, typeof(ParticleSystem), typeof(CFX_AutoStopLoopedEffect), typeof(CFX_Demo_Translate));
		At(effect.transform, 0f, -1.5f);
		effect.GetComponent<CFX_AutoStopLoopedEffect>().effectDuration = 2.5f;

		GameObject randomDir = Make.Obj("RandomDir", null, typeof(CFX_Demo_RandomDir));
		At(randomDir.transform, -1.5f, -1.5f);
		randomDir.GetComponent<CFX_Demo_RandomDir>().max = new Vector3(0f, 0f, 360f);
		At(Make.Obj("Tip", randomDir.transform).transform, 1f, 0f);

		InputGyroExample gyro = Make.Obj("Background", null, typeof(SpriteRenderer), typeof(InputGyroExample)).GetComponent<InputGyroExample>();
		gyro.marginX = 0.5f;
		gyro.marginY = 0.5f;
	}

	static Transform BuildScalers()
	{
		GameObject canvas = Make.Canvas("Canvas", typeof(MenuUIScaler));

		GameObject panel = Make.UI("Panel", canvas.transform, typeof(Image), typeof(UIPanelScaler));
		At(panel.transform, 0f, 3.5f);
		panel.GetComponent<UIPanelScaler>().scaleFactor = 0.9f;

		GameObject levels = Make.UI("LevelsScrollPanel", canvas.transform, typeof(Image));
		levels.GetComponent<RectTransform>().sizeDelta = new Vector2(900f, 700f);
		canvas.GetComponent<MenuUIScaler>().levelsScrollPanel = levels.transform;
		return canvas.transform;
	}

	static void BuildHelpers()
	{
		HasSetCheck check = Make.Obj("HasSetCheck", null, typeof(HasSetCheck)).GetComponent<HasSetCheck>();
		check.word1 = "kalp";
		check.word2 = "kaplan";

		Make.Obj("GameData", null, typeof(GameDataController));

		UserLevelController levels = Make.Obj("UserLevelController", null, typeof(UserLevelController)).GetComponent<UserLevelController>();
		levels.popupDatas = new string[0];
		levels.packageNames = new[] { "Başlangıç", "Keşif", "Usta" };
		levels.packageLimits = new[] { 6, 6, 6 };
		levels.subPackageLimits = new[] { 3, 3, 3, 3, 3, 3 };

		GameObject soundsObj = Make.Obj("OtherSounds", null, typeof(AudioSource), typeof(OtherSounds));
		OtherSounds sounds = soundsObj.GetComponent<OtherSounds>();
		string[] names = System.Enum.GetNames(typeof(OtherSoundList));
		sounds.sounds = new AudioClip[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			sounds.sounds[i] = new AudioClip { name = names[i] };
		}

		SampleClass sample = Make.Obj("SampleClass", null, typeof(SampleClass)).GetComponent<SampleClass>();
		sample.id = 1;
		sample.objectName = "Sample";
		sample.intValues = 10;
		sample.stringValues = "values";
		sample.tabIndex = 0;
	}

	static void BuildCharacterPool(Transform canvas)
	{
		GameObject pool = Make.Obj("CharacterPool", null, typeof(CharacterPool));
		string letters = "KALEM";
		for (int i = 0; i < letters.Length; i++)
		{
			// Pooled tiles are hidden by zero alpha.
			Image tile = Make.Image("Letter", pool.transform, 0f);
			Make.Text("Text", tile.transform, letters[i].ToString(), 0f);
		}

		GameObject shown = Make.UI("Letters", canvas);
		At(shown.transform, 0f, -3.5f);
		At(Make.Button("TakeLetter", canvas, () => TakeLetter(shown.transform), "Take").transform, -1f, -4.5f);
		At(Make.Button("ReturnLetter", canvas, () => ReturnLetter(shown.transform), "Return").transform, 1f, -4.5f);
	}

	// The pool hands out its first tile; the caller moves it out of the pool and shows it.
	static void TakeLetter(Transform letters)
	{
		Transform tile = CharacterPool.instance.GetCharacter();
		if (tile == null)
		{
			return;
		}
		tile.SetParent(letters, false);
		At(tile, letters.childCount - 1, 0f);
		Color c = tile.GetComponent<Image>().color;
		c.a = 1f;
		tile.GetComponent<Image>().color = c;
		Text text = tile.GetChild(0).GetComponent<Text>();
		c = text.color;
		c.a = 1f;
		text.color = c;
	}

	static void ReturnLetter(Transform letters)
	{
		if (letters.childCount > 0)
		{
			CharacterPool.instance.AddCharacterToPool(letters.GetChild(0));
		}
	}

	static void At(Transform t, float x, float y)
	{
		t.localPosition = new Vector3(x, y, 0f);
	}
}
