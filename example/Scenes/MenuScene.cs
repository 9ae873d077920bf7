// Menu: the persistent managers (made here when not alive yet), the camera with MenuController, FacebookManager and
// NativeTextShare, the menu canvas (play buttons of the four modes, level and stage labels, settings and levels
// panels sliding in, daily gift, contact, pro, Facebook prompt and info popups over one mask), the store panel
// (StoreController and the billing stand-in) and the language popup canvas (LocalizationController).
using Assets.SimpleAndroidNotifications;
using Lean.Localization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class MenuScene
{
	public static void Build()
	{
		Managers();

		// The language popup first (its Start sets the language before the store asks for translations): its own
		// canvas, a mask, the flag buttons named by code and the confirm button.
		GameObject languageCanvas = Make.Canvas("LanguageCanvas", typeof(LocalizationController));
		LocalizationController localization = languageCanvas.GetComponent<LocalizationController>();
		localization.languageMask = Make.Image("Mask", languageCanvas.transform, 0f);
		localization.languagePopup = Make.Closed(Make.Image("LanguagePopup", languageCanvas.transform).transform);
		localization.languageButtons = Make.UI("Languages", localization.languagePopup).transform;
		Make.Button("TR", localization.languageButtons, () => localization.SelectLanguage("TR"), "Türkçe");
		Make.Button("EN", localization.languageButtons, () => localization.SelectLanguage("EN"), "English");
		Make.Button("SelectLanguage", localization.languagePopup, localization.SetLanguage, "OK").interactable = false;

		GameObject cam = Make.Camera(typeof(MenuController), typeof(FacebookManager), typeof(NativeTextShare));
		MenuController menu = cam.GetComponent<MenuController>();
		FacebookManager facebook = cam.GetComponent<FacebookManager>();

		GameObject canvasObject = Make.Canvas("Canvas", typeof(CanvasGroup));
		Transform canvas = canvasObject.transform;
		menu.canvasGroup = canvasObject.GetComponent<CanvasGroup>();

		// Main screen: the four modes, the level and stage of the normal mode, and the panel buttons.
		Button play = Tap(menu, "Play", canvas, menu.Play);
		menu.lastSubmittedLevelText = Make.Text("Level", play.transform);
		menu.currentStageText = Make.Text("Stage", play.transform);
		menu.dailyPuzzleButton = Tap(menu, "DailyPuzzle", canvas, menu.PlayDailyPuzzle);
		GameObject events = Make.UI("Events", canvas);
		menu.ramadanObjects = events;
		menu.ramadanEventButton = Tap(menu, "Ramadan", events.transform, menu.PlayRamadanPuzzle);
		menu.holidayEventButton = Tap(menu, "Holiday", events.transform, menu.PlayEventPuzzle);
		menu.ramadanEventButton.gameObject.SetActive(false);
		menu.holidayEventButton.gameObject.SetActive(false);
		events.SetActive(false);
		menu.storeButton = Tap(menu, "Store", canvas, () => menu.SetStorePanelState(true));
		Tap(menu, "Pro", canvas, () => menu.SetProPanelState(true));
		Tap(menu, "Settings", canvas, () => menu.SetSettingsPanelState(true));
		Tap(menu, "Levels", canvas, () => menu.SetLevelsPanelState(true));
		Tap(menu, "Info", canvas, () => menu.ShowInfo(0));

		// Settings slide in from the left.
		Transform settings = Make.Image("SettingsPanel", canvas).transform;
		settings.localPosition = new Vector3(-500, 0, 0);
		menu.settingsPanel = settings;
		Tap(menu, "Back", settings, () => menu.SetSettingsPanelState(false));
		Button music = Tap(menu, "Music", settings, menu.ChangeMusicSetting);
		menu.musicPassiveObject = Make.Image("Passive", music.transform).gameObject;
		Button sound = Tap(menu, "Sound", settings, menu.ChangeSoundSetting);
		menu.soundPassiveObject = Make.Image("Passive", sound.transform).gameObject;
		Tap(menu, "Language", settings, () => localization.SetLanguagePopupState(true));
		Tap(menu, "Contact", settings, () => menu.SetContactUsPanelState(true));
		Button facebookLogin = Tap(menu, "FacebookLogin", settings, facebook.LogInFacebook);
		Make.Text("Text", facebookLogin.transform, "LOGIN").gameObject.AddComponent<LeanLocalizedText>();
		Tap(menu, "FacebookLogout", settings, facebook.LogOutFacebook);
		menu.restoreButton = Tap(menu, "Restore", settings, null);

		// The levels panel slides in from the right; it opens the level list.
		Transform levels = Make.Image("LevelsPanel", canvas).transform;
		levels.localPosition = new Vector3(500, 0, 0);
		menu.levelsPanel = levels;
		Tap(menu, "Back", levels, () => menu.SetLevelsPanelState(false));
		Tap(menu, "LevelList", levels, menu.Levels);

		// The store: StoreController with the billing stand-in on the same object; one buy button per product
		// (the pro one is in the pro panel), the advantage offer shown while its countdown runs.
		GameObject storeObject = Make.UI("StorePanel", canvas, typeof(Image), typeof(StoreController), typeof(InAppPurchaseController));
		StoreController store = storeObject.GetComponent<StoreController>();
		store.storePanel = Make.Closed(storeObject.transform);
		Tap(menu, "Close", storeObject.transform, () => menu.SetStorePanelState(false));
		Tap(menu, "Pro", storeObject.transform, () => store.SetProPanelState(true));
		GameObject advantage = Make.Image("AdvantagePackage", storeObject.transform).gameObject;
		store.advantagePackage = advantage;
		store.packageTimer = Make.UI("PackageTimer", advantage.transform, typeof(Text), typeof(PackageTimer)).GetComponent<PackageTimer>();
		store.packageTimer.enabled = false;
		store.buyButtonAdvantagePackage = Make.Button("Buy", advantage.transform, null);
		store.itemPrizeAdvantagePackage = Make.Text("Prize", store.buyButtonAdvantagePackage.transform);
		advantage.SetActive(false);

		// Overlays over one mask, shared by the menu and the store.
		Overlays(menu, canvas);
		store.mask = menu.mask;
		store.proPanel = menu.proPanel;
		Tap(menu, "Close", menu.contactUsPanel, () => menu.SetContactUsPanelState(false));
		Tap(menu, "Mail", menu.contactUsPanel, menu.ContactUs);
		Tap(menu, "Privacy", menu.contactUsPanel, menu.PrivacyPolicy);
		store.subscribetionNote = Make.Text("Note", menu.proPanel);
		Button login = Tap(menu, "Login", menu.facebookLoginPanel, () => menu.SetFacebookLoginPanelStatus(false));
		login.onClick.AddListener(facebook.LogInFacebook);

		// Buy buttons in product order: gems x4, no ads, pro (in the pro panel), gems.
		string[] items = { "GemsSmall", "GemsMedium", "GemsLarge", "GemsHuge", "NoAds", "Pro", "GemsMega" };
		store.buyButtons = new Button[items.Length];
		store.itemPrizes = new Text[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			bool pro = items[i] == "Pro";
			Button buy = Make.Button(pro ? "Buy" : items[i], pro ? menu.proPanel : storeObject.transform, null);
			store.buyButtons[i] = buy;
			store.itemPrizes[i] = Make.Text(pro ? "ProPrize" : "Prize", buy.transform);
		}

		// The advantage panel (opened by the game after 50 levels) with its countdown.
		Transform advantagePanel = Make.Closed(Make.Image("AdvantagePanel", canvas).transform);
		store.advantagePanel = advantagePanel;
		Make.UI("PackageTimerBasic", advantagePanel, typeof(Text), typeof(PackageTimerBasic));
		Make.Button("Close", advantagePanel, () => store.SetAdvantagePanelState(false));

		// Facebook's loading canvas: the spinner and the error shown when a login fails.
		GameObject loading = Make.Canvas("FacebookLoadingCanvas");
		facebook.facebookLoadingCanvas = loading.GetComponent<Canvas>();
		facebook.facebookLoadingCanvas.enabled = false;
		Make.Image("LoadingAnimator", loading.transform);
		Make.Text("ErrorObject", loading.transform, "Error").gameObject.SetActive(false);
	}

	// The persistent managers, each made only when no live one exists (their Awake keeps them across loads).
	public static void Managers()
	{
		if (!WordGameCollection.instance)
		{
			WordGameCollection collection = Make.Obj("WordGameCollection", null, typeof(WordGameCollection)).GetComponent<WordGameCollection>();
			collection.packageNames = new string[] { "Package1", "Package2", "Package3" };
		}
		if (!LevelSystem.instance)
		{
			Make.Obj("LevelSystem", null, typeof(LevelSystem), typeof(XmlParser));
		}
		if (!SoundAndMusic.instance)
		{
			GameObject sm = Make.Obj("S&M", null, typeof(SoundAndMusic));
			sm.GetComponent<SoundAndMusic>().isPersistant = true;

			MusicManager music = Make.Obj("MusicManager", sm.transform, typeof(MusicManager), typeof(NotificationExample), typeof(AudioSource)).GetComponent<MusicManager>();
			music.musics = new AudioClip[] { new AudioClip { name = "Music" } };
			music.GetComponent<AudioSource>().loop = true;

			SoundManager sound = Make.Obj("SoundManager", sm.transform, typeof(SoundManager)).GetComponent<SoundManager>();
			sound.main = Make.Obj("Main", sound.transform, typeof(AudioSource)).GetComponent<AudioSource>();
			sound.popAudioSource = Make.Obj("Pop", sound.transform, typeof(AudioSource)).GetComponent<AudioSource>();
			string[] names = System.Enum.GetNames(typeof(AudioClips));
			sound.sounds = new AudioClip[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				sound.sounds[i] = new AudioClip { name = names[i] };
			}
			// Only the first pop clip is played; the count sets how many steps the pitch rises (1/7 each).
			sound.popSounds = new AudioClip[7];
			for (int i = 0; i < sound.popSounds.Length; i++)
			{
				sound.popSounds[i] = new AudioClip { name = "Pop" + (i + 1) };
			}
		}
		if (!AdmostController.instance)
		{
			Make.Obj("AdmostController", null, typeof(AdmostController)).GetComponent<AdmostController>().isPersistant = true;
		}
		if (!FirebaseManager.instance)
		{
			Make.Obj("FirebaseManager", null, typeof(FirebaseManager)).GetComponent<FirebaseManager>().isPersistant = true;
		}
		if (!UserParser.instance)
		{
			Make.Obj("UserParser", null, typeof(UserParser)).GetComponent<UserParser>().isPersistant = true;
		}
		if (!ObjectPool.instance)
		{
			ObjectPool pool = Make.Obj("ObjectPool", null, typeof(ObjectPool)).GetComponent<ObjectPool>();
			// The prefabs stay inactive under the pool, so they live as long as it does.
			GameObject cell = Make.UI("Cell", pool.transform, typeof(Image), typeof(CellObject));
			Make.Text("Text", cell.transform).transform.localScale = Vector3.zero;
			pool.cellObjectPrefab = Make.Prefab(cell);
			GameObject cover = Make.UI("CoverCell", pool.transform, typeof(Image));
			cover.GetComponent<RectTransform>().sizeDelta = new Vector2(45, 45);
			Make.Text("Text", cover.transform);
			pool.coverCellObjectPrefab = Make.Prefab(cover);
		}
	}

	// The panels the MenuController opens over its scene (Menu and LevelScene): one mask, the daily gift, pro panel
	// (found by name, so it stays active, closed at x scale 0), contact, the Facebook prompt over its own mask, and
	// the info popup ("Did you know?" fact with share and close), all faded out.
	public static void Overlays(MenuController menu, Transform canvas)
	{
		menu.mask = Make.Image("Mask", canvas, 0f);

		menu.dailyGiftPanel = Make.Closed(Make.Image("DailyGiftPanel", canvas).transform);
		// Taking the gift also schedules tomorrow's gift reminder.
		Tap(menu, "Close", menu.dailyGiftPanel, () =>
		{
			menu.SetDailyGiftPanelState(false);
			GameObject.Find("S&M").transform.GetChild(0).GetComponent<NotificationExample>().DailyNotif();
		});

		menu.contactUsPanel = Make.Closed(Make.Image("ContactUsPanel", canvas).transform);

		menu.proPanel = Make.Closed(Make.Image("ProPanel", canvas).transform);
		Tap(menu, "Close", menu.proPanel, () => menu.SetProPanelState(false));

		menu.facebookLoginPanelMask = Make.Image("FacebookMask", canvas, 0f);
		menu.facebookLoginPanel = Make.Closed(Make.Image("FacebookLoginPanel", canvas).transform);
		Tap(menu, "Close", menu.facebookLoginPanel, () => menu.SetFacebookLoginPanelStatus(false));

		menu.infoPanelBG = Make.Image("InfoBG", canvas, 0f);
		menu.infoPanel = Make.Image("InfoPanel", canvas, 0f);
		Transform info = menu.infoPanel.transform;
		Make.Text("Title", info, "Did you know?", 0f);
		Make.Text("Desc", info, "", 0f);
		// Share has an icon and a label, so it scales in with the popup.
		Button share = Tap(menu, "Share", info, menu.Share);
		Faded(share);
		share.transform.localScale = Vector3.zero;
		Make.Image("Icon", share.transform);
		Make.Text("Text", share.transform, "Share");
		Faded(Tap(menu, "Close", info, menu.CloseInfo));
	}

	// A button that plays the click sound, then calls onClick.
	static Button Tap(MenuController menu, string name, Transform parent, UnityAction onClick)
	{
		Button b = Make.Button(name, parent, menu.PlayButtonSound);
		if (onClick != null)
		{
			b.onClick.AddListener(onClick);
		}
		return b;
	}

	// A button of a faded-out popup: transparent, taking no taps until the popup shows.
	static void Faded(Button b)
	{
		Image image = b.GetComponent<Image>();
		Color c = image.color;
		c.a = 0;
		image.color = c;
		image.raycastTarget = false;
	}
}
