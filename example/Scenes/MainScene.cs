// Main: the scene where a level is played, in the mode the menu chose before loading it (the static
// GameController.isDailyPuzzleModeActive / isRamadanModeActive / isEventModeActive flags; all false is a normal
// level). The scripts read the mode themselves, so the scene holds what every mode needs.
// World units throughout: the camera shows x -2.8..2.8, y -5..5; the canvases have scale 1 (only the daily
// finish panel, whose parts move in pixels, has the pixel scale). The grid cells (100x100 at scale 0.005 from
// the pool) are laid out by CrosswordsAlgorithm under "Canvas/Dot", centred on "BackLabel";
// the wheel letters are clones of "Prefabs/Letter" under "InputCanvas/Origin" (a finger drags over them with
// down/over/up; each letter fires InputController.Touch through its PointerEnter trigger).
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class MainScene
{
	public static void Build()
	{
		// The persistent managers come from Menu; made here too when the example starts at Main.
		MenuScene.Managers();

		// The store first: its InAppPurchaseController.Start initializes the store before GameController.Start
		// asks StoreController.instance.isInitialized (the advantage offer).
		StoreController store = BuildStore();

		GameObject cam = Make.Camera(typeof(GameController), typeof(CrosswordsAlgorithm), typeof(InputController),
			typeof(WordGameGenerator), typeof(DailyPuzzleModeController), typeof(NativeTextShare), typeof(DictionaryController));
		GameController gc = cam.GetComponent<GameController>();
		CrosswordsAlgorithm crosswords = cam.GetComponent<CrosswordsAlgorithm>();
		InputController input = cam.GetComponent<InputController>();
		WordGameGenerator generator = cam.GetComponent<WordGameGenerator>();
		DailyPuzzleModeController daily = cam.GetComponent<DailyPuzzleModeController>();

		// Inactive holder of the prefabs that the game clones without activating the clones.
		GameObject prefabs = Make.Obj("Prefabs", null);
		prefabs.SetActive(false);

		BuildBackground(gc);

		// ---- Canvas: the grid, the top bar, the side buttons and the panels ----
		GameObject canvasObj = Make.Canvas("Canvas");
		canvasObj.GetComponent<Canvas>().sortingOrder = 2;
		Transform canvas = canvasObj.transform;

		At(Make.Obj("BackLabel", canvas), 0, 1.7f);
		Transform dot = At(Make.Obj("Dot", canvas), 0, 1.7f).transform;
		Make.Obj("SameObjects", canvas);
		crosswords.canvas = canvas;
		gc.gridParent = dot;

		// Top bar: back, level and stage (normal levels), event title, hearts (daily), gems (the store)
		At(Make.Button("BackButton", canvas, () => gc.Back()), -2.3f, 4.5f);
		crosswords.levelIndexText = At(Make.Text("LevelText", canvas), 0, 4.6f);
		crosswords.levelStageText = At(Make.Text("StageText", canvas), 0, 4.3f);
		Transform ramadanTitle = At(Make.UI("RamadanTitle", canvas), 0, 4.45f).transform;
		Make.Text("Text", ramadanTitle);
		ramadanTitle.localScale = Vector3.zero;
		ramadanTitle.gameObject.SetActive(false);
		crosswords.ramadanTitleText = ramadanTitle;

		Button shop = At(Make.Button("ShopButton", canvas, () => gc.ShowStore()), 2f, 4.5f);
		shop.transform.localScale = Vector3.zero;
		gc.shopButton = shop.transform;
		gc.gemCountText = Make.Text("GemCount", shop.transform, "0");

		Transform heartWrapper = At(Make.UI("HeartCountWrapper", canvas), -1.2f, 4.5f).transform;
		heartWrapper.localScale = Vector3.zero;
		gc.heartCountWrapper = heartWrapper;
		GameObject heartPivot = Make.Obj("HeartPivot", heartWrapper);
		heartPivot.SetActive(false);
		daily.heartCountWrapperPivot = heartPivot;
		daily.heartIconInWrapper = Make.Image("HeartIcon", heartPivot.transform).gameObject;
		daily.heartCountText = Make.Text("HeartCount", heartPivot.transform, "0");

		// The heart put on a cell of the daily puzzle (cloned into its parent, then moved onto the cell).
		Image heart = Make.Image("Heart", canvas);
		heart.transform.localScale = Vector3.zero;
		heart.gameObject.SetActive(false);
		daily.backUpHeart = heart.gameObject;

		// Side buttons (hidden at scale 0 until the level is laid out); each hint button's first three children
		// are hidden during its tutorial.
		Button autoSolve = SideButton("AutoSolve", canvas, -2.2f, -1.6f, () => gc.SolveRandomWord(), "300");
		Button mix = SideButton("Mix", canvas, -2.2f, -2.6f, () => generator.Mix(), null);
		Button copy = SideButton("Copy", canvas, -2.2f, -3.6f, () => gc.Copy(), "100");
		Button rewardAd = SideButton("RewardAd", canvas, 2.2f, -1.6f, null, null);
		rewardAd.interactable = false;   // no ad is ready; GameController enables it once one is
		Button otherWords = SideButton("OtherWords", canvas, 2.2f, -3.6f, () => gc.SetOtherWordsPanelState(true), null);
		Transform counter = Make.UI("Counter", otherWords.transform).transform;
		counter.localScale = Vector3.zero;
		Make.Text("Count", counter, "0");
		gc.autoSolveButton = autoSolve.transform;
		gc.mixButton = mix.transform;
		gc.copyButton = copy.transform;
		gc.rewardAdButton = rewardAd.transform;
		gc.otherWordsButton = otherWords.transform;
		// Narrow screens move the side buttons to this x (and its mirror).
		gc.leftPosIphoneX = At(Make.Obj("LeftPos", canvas), -2.3f, 0).transform;

		// The found extra word flies from the wheel to the other-words button; the gems fly from that button to
		// the shop button at the end of the level (up to 10).
		gc.otherWordText = At(Make.Text("OtherWordText", canvas, "", 0f), 0, -2.8f).transform;
		Transform extraGems = At(Make.Obj("ExtraGems", canvas), 2.2f, -3.6f).transform;
		for (int i = 0; i < 10; i++)
		{
			Make.Image("Gem", extraGems);
		}

		// Other words panel: the extra words found, one clone of the prefab each.
		Image otherWordsMask = Make.Image("OtherWordsMask", canvas, 0f);
		otherWordsMask.gameObject.AddComponent<Button>().onClick.AddListener(() => gc.SetOtherWordsPanelState(false));
		gc.otherWordsMask = otherWordsMask;
		Transform otherWordsPanel = At(Make.Image("OtherWordsPanel", canvas), 0, -0.6f).transform;
		otherWordsPanel.localScale = new Vector3(1, 0, 1);   // opens by scaling y up to its x scale
		gc.otherWordsPanel = otherWordsPanel;
		gc.otherWordsContentPanel = Make.Obj("Content", otherWordsPanel).transform;
		GameObject otherWordPrefab = Make.UI("OtherWord", prefabs.transform);
		Make.Text("Text", otherWordPrefab.transform);
		gc.otherWordPrefab = otherWordPrefab.transform;

		// Panels that open over the shared mask: no-ads offer, extra words tutorial, game finished.
		gc.noAdsPanelMask = Make.Image("NoAdsMask", canvas, 0f);
		Transform noAds = Make.Closed(Make.Image("NoAdsPanel", canvas)).transform;
		Make.Text("Text", noAds, "No ads");
		Make.Button("Buy", noAds, () => store.inAppPurchaseController.BuyInAppProduct(4), "Buy");
		Make.Button("Close", noAds, () => gc.SetNoAdsPanelState(false), "X");
		gc.noAdsPanel = noAds;
		Transform extraTutorial = Make.Closed(Make.Image("ExtraWordsTutorialPanel", canvas)).transform;
		Make.Text("Text", extraTutorial, "Extra words");
		Make.Button("Close", extraTutorial, () => gc.SetExtraWordsTutorialPanelState(false), "OK");
		gc.extraWordsTutorialPanel = extraTutorial;
		Transform gameFinish = Make.Closed(Make.Image("GameFinishPanel", canvas)).transform;
		Make.Text("Text", gameFinish, "All levels done");
		Make.Obj("Effect", gameFinish).SetActive(false);
		Make.Button("Menu", gameFinish, () => gc.Back(), "Menu");
		gc.gameFinishPanel = gameFinish;

		BuildFinishPanels(gc, canvas, new Transform[] {
			autoSolve.transform, mix.transform, copy.transform, rewardAd.transform, otherWords.transform,
			shop.transform, heartWrapper, crosswords.levelIndexText.transform, crosswords.levelStageText.transform,
			ramadanTitle });

		// ---- InputCanvas: the wheel ----
		GameObject inputCanvasObj = Make.Canvas("InputCanvas");
		inputCanvasObj.GetComponent<Canvas>().sortingOrder = 1;
		Transform inputCanvas = inputCanvasObj.transform;
		At(Make.Obj("CircleBG", inputCanvas, typeof(SpriteRenderer)), 0, -2.8f);
		Image textBG = At(Make.Image("TextBG", inputCanvas), 0, -1.25f);
		textBG.enabled = false;
		input.textBG = textBG;
		input.currentTextUI = Make.Text("Text", textBG.transform);
		Transform origin = At(Make.Obj("Origin", inputCanvas), 0, -2.8f).transform;
		generator.origin = origin;
		generator.diameter = 1.1f;
		input.lineRenderer = Make.Obj("Line", inputCanvas, typeof(LineRenderer)).GetComponent<LineRenderer>();
		input.lineRendererMouse = Make.Obj("LineMouse", inputCanvas, typeof(LineRenderer)).GetComponent<LineRenderer>();
		input.referanceObject = Make.Obj("Reference", inputCanvas).transform;
		input.gameController = gc;
		GameObject guideHand = Make.Obj("GuideHand", inputCanvas, typeof(TrailRenderer));
		guideHand.SetActive(false);
		gc.guideHand = guideHand;

		// A wheel letter: its circle (Image) shows while selected; a finger entering it touches it.
		GameObject letter = Make.UI("Letter", prefabs.transform, typeof(Image), typeof(EventTrigger), typeof(CircleCollider2D));
		letter.GetComponent<Image>().enabled = false;
		letter.GetComponent<CircleCollider2D>().radius = 0.35f;
		Make.Text("Text", letter.transform);
		generator.wordPrefab = letter;

		BuildTutorials(gc);
		BuildRateUs(gc);
	}

	// Background sprites: the template background, the event/daily picture, stars, two mountain packs.
	static void BuildBackground(GameController gc)
	{
		gc.colorList = new string[] { "Blue", "Purple", "Red", "Orange", "Green", "Yellow" };
		gc.backgroundAssets = new Sprite[gc.colorList.Length];
		for (int i = 0; i < gc.colorList.Length; i++)
		{
			gc.backgroundAssets[i] = new Sprite { name = "Background" + gc.colorList[i] };
		}
		gc.allColors = new Color[] { new Color(0.2f, 0.45f, 0.85f), new Color(0.55f, 0.3f, 0.8f), new Color(0.85f, 0.25f, 0.3f) };
		gc.blueMountainColors = Shades(0.2f, 0.4f, 0.8f);
		gc.purpleMountainColors = Shades(0.5f, 0.3f, 0.75f);
		gc.redMountainColors = Shades(0.8f, 0.25f, 0.3f);
		gc.orangeMountainColors = Shades(0.9f, 0.55f, 0.2f);
		gc.greenMountainColors = Shades(0.3f, 0.7f, 0.35f);
		gc.yellowMountainColors = Shades(0.95f, 0.8f, 0.25f);

		gc.backgroundSprite = Make.Obj("Background", null, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		Make.Obj("Bg_Image", null, typeof(SpriteRenderer));
		Make.Obj("Stars", null);
		Transform mountains = At(Make.Obj("Mountains", null), 0, -3.5f).transform;
		for (int p = 0; p < 2; p++)
		{
			GameObject pack = Make.Obj("Pack" + p, mountains);
			for (int i = 0; i < 4; i++)
			{
				Make.Obj("Mountain" + i, pack.transform, typeof(SpriteRenderer));
			}
			pack.SetActive(false);
		}
		gc.mountainPacks = mountains;
	}

	static Color[] Shades(float r, float g, float b)
	{
		Color[] colors = new Color[4];
		for (int i = 0; i < 4; i++)
		{
			float k = 1f - 0.15f * i;
			colors[i] = new Color(r * k, g * k, b * k);
		}
		return colors;
	}

	// A side button at scale 0 with three children (icon, price, gem) that its tutorial hides.
	static Button SideButton(string name, Transform parent, float x, float y, UnityEngine.Events.UnityAction onClick, string price)
	{
		Button b = At(Make.Button(name, parent, onClick), x, y);
		Make.Image("Icon", b.transform);
		Make.Text("Price", b.transform, price ?? "");
		Make.Image("Gem", b.transform);
		b.transform.localScale = Vector3.zero;
		return b;
	}

	// Puts the object at a world point (z 0) and gives back the component asked for.
	static T At<T>(T c, float x, float y) where T : class
	{
		Transform t = c is GameObject go ? go.transform : (c as Component).transform;
		t.position = new Vector3(x, y, 0);
		return c;
	}
}
