// Main, part 2: the level finish panels (normal, Ramadan/holiday, daily), the tutorials, rate-us and the store.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class MainScene
{
	// World units per canvas pixel: the camera's 10 units over the screen's 1920 pixels.
	const float Pixel = 10f / 1920f;

	// The finish panels open by scaling x up to their y scale over a shared mask; inGame are the objects that
	// shrink away when a level ends.
	static void BuildFinishPanels(GameController gc, Transform canvas, Transform[] inGame)
	{
		// The mask is made fully transparent (alpha 0) and handed to all three finish controllers,
		// so whichever finish panel opens darkens the screen through this one object.
		Image mask = Make.Image("LevelFinishMask", canvas, 0f);
		// The sticker is shared as well: it sits at world x 10, far right of the camera's
		// -2.8..2.8, and starts with y scale 0, so it is neither in view nor sized until a finish
		// controller moves and scales it.
		Transform sticker = At(Make.UI("LevelFinishSticker", canvas), 10f, 2.5f).transform;
		sticker.localScale = new Vector3(1, 0, 1);
		Make.Text("Text", sticker);

		// Normal levels
		LevelFinishController finish = Make.Closed(Make.UI("LevelFinishPanel", canvas, typeof(Image), typeof(LevelFinishController)))
			.GetComponent<LevelFinishController>();
		// The variable panel is reused for all three finish panels in turn, so each child below
		// goes under the controller assigned to it most recently.
		Transform panel = finish.transform;
		finish.levelUpPanel = Make.Obj("LevelUp", panel).transform;
		finish.inGameObjects = inGame;
		finish.levelFinishSticker = sticker;
		finish.mask = mask;
		Make.Text("StageName", panel);
		finish.innerLevels = Make.Text("InnerLevels", panel);
		finish.filledBar = Make.Image("FilledBar", panel);
		// The stage progress bar starts empty; the controller fills it from 0 when the panel
		// opens.
		finish.filledBar.fillAmount = 0;
		// On a normal level Resume loads the next level, while the event panel's Resume button
		// calls eventFinish.Resume instead.
		finish.resumeButton = Make.Button("Resume", panel, () => finish.LoadNextLevel(), "Next");
		Make.Button("Menu", panel, () => finish.MainMenu(), "Menu");
		gc.levelFinishController = finish;

		// Ramadan and holiday events
		RamadanLevelFinishController eventFinish = Make.Closed(Make.UI("RamadanLevelFinishPanel", canvas, typeof(Image), typeof(RamadanLevelFinishController)))
			.GetComponent<RamadanLevelFinishController>();
		panel = eventFinish.transform;
		eventFinish.inGameObjects = inGame;
		eventFinish.levelFinishSticker = sticker;
		eventFinish.mask = mask;
		// The event panel's stage name is given fixed text here, unlike the normal panel's, which
		// is left empty for its controller.
		Make.Text("StageName", panel, "RAMAZAN ÖZEL");
		eventFinish.innerLevels = Make.Text("InnerLevels", panel);
		eventFinish.filledBar = Make.Image("FilledBar", panel);
		eventFinish.filledBar.fillAmount = 0;
		eventFinish.resumeButton = Make.Button("Resume", panel, () => eventFinish.Resume(), "Next");
		Make.Button("Menu", panel, () => eventFinish.MainMenu(), "Menu");
		// The all-levels-done panel is a direct child of the canvas, not of the event panel, and
		// its Menu button goes through eventFinish like the panel's own.
		Transform eventDone = Make.Closed(Make.Image("RamadanGameFinishPanel", canvas)).transform;
		Make.Text("CompleteText", eventDone, "Ramazan özel bölümlerinin hepsini bitirdin! +250");
		Make.Button("Menu", eventDone, () => eventFinish.MainMenu(), "Menu");
		eventFinish.ramadanLevelGameFinishPanel = eventDone;
		gc.ramadanLevelFinishController = eventFinish;

		// Daily puzzle: the heart bar (100 hearts) with a gift package at each limit; the last is 90, where the code starts the bar again.
		DailyPuzzleLevelFinishController dailyFinish = Make.Closed(Make.UI("DailyPuzzleFinishPanel", canvas, typeof(Image), typeof(DailyPuzzleLevelFinishController)))
			.GetComponent<DailyPuzzleLevelFinishController>();
		panel = dailyFinish.transform;
		// Its parts move in canvas pixels (the heart bar is 704 wide), so the panel has the pixel scale.
		panel.localScale = new Vector3(0, Pixel, 1);
		// Both arrays have four entries, and index i of giftCounts stands beside limit i: 20 with
		// 50, 40 with 100, 60 with 150, 90 with 250.
		dailyFinish.packageLimits = new int[] { 20, 40, 60, 90 };
		dailyFinish.giftCounts = new int[] { 50, 100, 150, 250 };
		// One package more than there are limits: five colours and five sprite pairs, indices 0 to
		// 4.
		int packages = dailyFinish.packageLimits.Length + 1;
		dailyFinish.packageColors = new Color[packages];
		dailyFinish.packageImages = new Sprite[packages];
		dailyFinish.packageUpImages = new Sprite[packages];
		for (int i = 0; i < packages; i++)
		{
			// t = i / 4 runs 0, 0.25, 0.5, 0.75, 1, so package 0 gets exactly the first colour and
			// package 4 exactly the second; at i = 2 the colour is (0.9, 0.3, 0.425).
			dailyFinish.packageColors[i] = Color.Lerp(new Color(0.95f, 0.5f, 0.6f), new Color(0.85f, 0.1f, 0.25f), i / (float)(packages - 1));
			dailyFinish.packageImages[i] = new Sprite { name = "Package" + i };
			dailyFinish.packageUpImages[i] = new Sprite { name = "PackageUp" + i };
		}
		Transform icons = Make.Obj("PackageIcons", panel).transform;
		// Icons are made per limit, four of them, not per package; each holds a hidden "Package"
		// image.
		for (int i = 0; i < dailyFinish.packageLimits.Length; i++)
		{
			GameObject icon = Make.Image("Icon" + i, icons).gameObject;
			Make.Image("Package", icon.transform).gameObject.SetActive(false);
		}
		dailyFinish.packageIcons = icons;
		dailyFinish.mainPackageImage = Make.Image("Package", panel);
		dailyFinish.mainPackageUpImage = Make.Image("PackageUp", panel);
		Make.Obj("PackageEffect", panel).SetActive(false);
		Transform gift = Make.UI("Gift", panel).transform;
		// The gift starts at zero scale, so it is invisible until scaled up.
		gift.localScale = Vector3.zero;
		Make.Text("GiftCount", gift);
		dailyFinish.gift = gift;
		Transform collected = Make.UI("CollectedHearts", panel).transform;
		dailyFinish.collectedHeartCountPanel = collected;
		dailyFinish.collectedtotalHeartText = Make.Text("Count", collected);
		dailyFinish.totalHeartFilledImage = Make.Image("HeartBar", panel);
		// The heart bar starts empty, like the stage bar of the other panels.
		dailyFinish.totalHeartFilledImage.fillAmount = 0;
		dailyFinish.filledBarCirclePin = Make.Image("Pin", panel);
		dailyFinish.totalHeartText = Make.Text("TotalHearts", panel);
		dailyFinish.resumeButton = Make.Button("Resume", panel, () => finish.MainMenu(), "OK");
		gc.dailyPuzzleLevelFinishController = dailyFinish;
	}

	// The tutorial canvases (inactive until their level): "Stage" writes the phrase letter by letter.
	static void BuildTutorials(GameController gc)
	{
		// Each tutorial canvas comes back from TutorialCanvas already inactive, with its writer
		// set up.
		gc.drawTutorialCanvas = TutorialCanvas("DrawTutorialCanvas", "Tutorial Draw");
		gc.hintTutorialCanvas = TutorialCanvas("HintTutorialCanvas", "Tutorial Hint");
		gc.autoSolveTutorialCanvas = TutorialCanvas("AutoSolveTutorialCanvas", "Tutorial Auto Solve");
		GameObject dailyTutorial = TutorialCanvas("DailyPuzzleTutorialCanvas", "Tutorial Daily Puzzle");
		GameObject hand = Make.Obj("DailyPuzzleHand", dailyTutorial.transform);
		SpriteRenderer handSprite = Make.Obj("Hand", hand.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		// The hand object is active but its sprite has alpha 0, so it starts invisible.
		handSprite.color = new Color(1, 1, 1, 0);
		// The half-transparent image gets an EventTrigger with no entries added here.
		Make.Image("Image", dailyTutorial.transform, 0.5f).gameObject.AddComponent<EventTrigger>();
		gc.dailyPuzzleTutorialCanvas = dailyTutorial;
	}

	static GameObject TutorialCanvas(string name, string phrase)
	{
		GameObject canvas = Make.Canvas(name, typeof(CanvasGroup));
		// Order 5 draws tutorials above the game canvas (2) and the wheel canvas (1), and below
		// rate-us (7) and the store (8).
		canvas.GetComponent<Canvas>().sortingOrder = 5;
		GameObject stage = At(Make.UI("Stage", canvas.transform, typeof(Text), typeof(TextFadeTutorial)), 0, 0.5f);
		TextFadeTutorial writer = stage.GetComponent<TextFadeTutorial>();
		writer.localizedPhrase = phrase;
		// With withFade false the phrase is only written out letter by letter, at charSpeed per
		// letter.
		writer.withFade = false;
		writer.charSpeed = 0.02f;
		writer.messageTextField = stage.GetComponent<Text>();
		// The writer's fields are all set before deactivation, so they are in place when the
		// canvas is first activated.
		canvas.SetActive(false);
		return canvas;
	}

	// Rate-us prompt: five stars (child 0 lit), rate and close.
	static void BuildRateUs(GameController gc)
	{
		GameObject canvas = Make.Canvas("RateUsCanvas", typeof(RateUsController));
		// Disabling the Canvas component rather than the object hides the drawing but keeps the
		// object, and the RateUsController on it, active.
		canvas.GetComponent<Canvas>().enabled = false;
		canvas.GetComponent<Canvas>().sortingOrder = 7;
		RateUsController rateUs = canvas.GetComponent<RateUsController>();
		rateUs.mask = Make.Image("Mask", canvas.transform, 0f);
		Transform panel = Make.Closed(Make.Image("RateUsPanel", canvas.transform)).transform;
		Transform stars = Make.Obj("Stars", panel).transform;
		for (int i = 0; i < 5; i++)
		{
			// starIndex is copied in each pass so every lambda captures its own value; without it
			// they would all share i. Star0 passes 1, Star4 passes 5.
			int starIndex = i + 1;
			Button star = Make.Button("Star" + i, stars, () => rateUs.SetRateUsPanel(starIndex));
			Make.Image("On", star.transform);
		}
		Make.Button("Rate", panel, () => rateUs.Rate(), "Rate");
		Make.Button("Close", panel, () => rateUs.SetRateUsPanelState(false), "X");
		// The panel is deactivated only after its stars and buttons exist under it.
		panel.gameObject.SetActive(false);
		rateUs.rateUsPanel = panel;
		rateUs.stars = stars;
		gc.rateUsController = rateUs;
	}

	// The store ("StorePanel", found by that name): products 0-6 (5 is the weekly pro membership, on the pro
	// panel), the advantage offer (product 7) with its countdown, the pro panel and the advantage panel.
	static StoreController BuildStore()
	{
		GameObject root = Make.Canvas("StorePanel", typeof(StoreController), typeof(InAppPurchaseController));
		// Order 8 puts the store above every other canvas built in this scene.
		root.GetComponent<Canvas>().sortingOrder = 8;
		StoreController store = root.GetComponent<StoreController>();
		store.mask = Make.Image("Mask", root.transform, 0f);

		Transform storePanel = Make.Closed(Make.Image("Store", root.transform)).transform;
		Transform proPanel = Make.Closed(Make.Image("ProPanel", root.transform)).transform;
		// Seven slots matched by index to products 0 to 6.
		store.buyButtons = new Button[7];
		store.itemPrizes = new Text[7];
		for (int i = 0; i < 7; i++)
		{
			bool pro = i == 5;
			// Product 5 becomes "Buy" in the pro panel with a "ProPrize" label; the rest are
			// Item0..Item6, skipping Item5, in the store panel. No click listener is added here.
			Button buy = Make.Button(pro ? "Buy" : "Item" + i, pro ? proPanel : storePanel, null);
			store.buyButtons[i] = buy;
			store.itemPrizes[i] = Make.Text(pro ? "ProPrize" : "Prize", buy.transform);
		}
		store.subscribetionNote = Make.Text("Note", proPanel);
		Make.Button("Close", proPanel, () => store.SetProPanelState(false), "X");

		GameObject offer = Make.Obj("AdvantagePackage", storePanel);
		store.packageTimer = Make.UI("Timer", offer.transform, typeof(Text), typeof(PackageTimer)).GetComponent<PackageTimer>();
		store.packageTimer.enabled = false;   // runs while the store is shown
		store.buyButtonAdvantagePackage = Make.Button("Buy", offer.transform, null);
		store.itemPrizeAdvantagePackage = Make.Text("Prize", store.buyButtonAdvantagePackage.transform);
		// The offer object starts inactive, its timer disabled as well.
		offer.SetActive(false);
		store.advantagePackage = offer;
		Make.Button("Pro", storePanel, () => store.SetProPanelState(true), "Pro");
		Make.Button("Close", storePanel, () => store.Hide(), "X");

		Transform advantagePanel = Make.Closed(Make.Image("AdvantagePanel", root.transform)).transform;
		Make.UI("PackageTimerBasic", advantagePanel, typeof(Text), typeof(PackageTimerBasic));
		// This Buy goes straight to product 7 through the store's inAppPurchaseController field
		// rather than through a store method.
		Make.Button("Buy", advantagePanel, () => store.inAppPurchaseController.BuyInAppProduct(7), "Buy");
		Make.Button("Close", advantagePanel, () => store.SetAdvantagePanelState(false), "X");

		// The three panel fields are assigned last, after every child has been built under them.
		store.storePanel = storePanel;
		store.proPanel = proPanel;
		store.advantagePanel = advantagePanel;
		return store;
	}
}
