// The menu-side jobs: the menu (2), the language choice (3), the level list (4), the store (13), Facebook login
// (15), reminders (16) and sound and music (17), each played through the example's commands.
using System;
using System.Globalization;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	// A returning English player at the given level, last played the given number of hours ago.
	static void Seed(int level, double hoursAgo = 0)
	{
		// Seed writes the saved state the menu reads back; First set to 1 matches what a first
		// launch leaves behind, so the menu treats this as a returning player.
		PlayerPrefs.SetString("LanguageCode", "EN");
		PlayerPrefs.SetString("CultureInfoCode", "en-US");
		PlayerPrefs.SetInt("First", 1);
		PlayerPrefs.SetInt("GemCount", 500);
		PlayerPrefs.SetInt("Music", 1);
		PlayerPrefs.SetInt("Sound", 1);
		// The date is written in a fixed, culture-free pattern, so hoursAgo is the only thing that
		// varies: 48 stamps two days back, which makes the daily gift due, and the default 0
		// stamps the present, so no gift opens.
		PlayerPrefs.SetString("PlayDate", DateTime.Now.AddHours(-hoursAgo).ToString("yyyy-MM-ddTHH:mm:ss"));
		// The menu shows the level after this one, so Seed(7) puts "8" on the Play button.
		PlayerPrefs.SetInt("LastSubmittedLevel", level);
	}

	/// <summary>
	/// Used to check which scene a button loaded.
	/// </summary>
	static string Scene => SceneManager.GetActiveScene().name;

	/// <summary>
	/// Panels in these tests read a scale of 1 when open and 0 when closed, so this x value serves
	/// as an open or closed flag.
	/// </summary>
	static float ScaleX(string path) => Find(path).transform.localScale.x;

	// ---- 2. Menu ---------------------------------------------------------------------------------------

	[Fact]
	public void MenuShowsTheDailyGiftSwitchesSettingsOpensPanelsLinksAndSharesAFact()
	{
		// Level 100 is the lowest level at which the Facebook prompt follows the gift, and 48
		// hours makes the gift due.
		Seed(100, hoursAgo: 48);
		Host.Start("Menu");
		Play("wait 0.5");
		Assert.Equal(1f, ScaleX("Canvas/DailyGiftPanel"));

		Play("click Canvas/DailyGiftPanel/Close", "wait 0.3");
		Assert.Equal(0f, ScaleX("Canvas/DailyGiftPanel"));
		// Taking the gift adds reminder id 10, due a day later.
		Assert.Equal(24, NotificationManager.Scheduled[10].Delay.TotalHours);
		// FacebookNotify is unset at level 100, so the login panel opens as soon as the gift
		// closes.
		Assert.Equal(1f, ScaleX("Canvas/FacebookLoginPanel"));

		Play("click Canvas/FacebookLoginPanel/Close", "click Canvas/Settings", "wait 0.4");
		// A local x of 0 means the settings panel has slid fully into view after 0.4 s.
		Assert.Equal(0f, Find("Canvas/SettingsPanel").transform.localPosition.x);
		// Play returns what the commands printed; each toggle also saves 0 for its setting,
		// checked below.
		Assert.Contains("Music Stop", Play("click Canvas/SettingsPanel/Music"));
		Play("click Canvas/SettingsPanel/Sound");
		Assert.Equal(0, PlayerPrefs.GetInt("Music"));
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		// The Passive child of the Sound button shows its off state.
		Assert.True(Find("Canvas/SettingsPanel/Sound/Passive").activeSelf);

		Play("click Canvas/SettingsPanel/Contact", "wait 0.3");
		Assert.Equal(1f, ScaleX("Canvas/ContactUsPanel"));
		// Only the start of the mail link is checked, up to the subject parameter.
		Assert.Contains("OpenURL mailto:ingame@studio.example?subject=", Play("click Canvas/ContactUsPanel/Mail"));
		Assert.Contains("OpenURL https://", Play("click Canvas/ContactUsPanel/Privacy"));
		Play("click Canvas/ContactUsPanel/Close", "click Canvas/SettingsPanel/Back", "wait 0.4");

		Play("click Canvas/Info", "wait 0.6");
		// popupDatas[0] is the first fact: the Info panel shows it, and Share quotes it after "Did
		// you know?".
		string fact = LevelSystem.instance.popupDatas[0];
		Assert.Equal(fact, Find<Text>("Canvas/InfoPanel/Desc").text);
		Assert.Contains("Share > Did you know? '" + fact + "'", Play("click Canvas/InfoPanel/Share"));
		Play("click Canvas/InfoPanel/Close");

		// Both buttons are clicked before the wait, and both panels must end open: the levels
		// panel slid to x 0 and the Pro panel at scale 1.
		Play("click Canvas/Levels", "click Canvas/Pro", "wait 0.4");
		Assert.Equal(0f, Find("Canvas/LevelsPanel").transform.localPosition.x);
		Assert.Equal(1f, ScaleX("Canvas/ProPanel"));
	}

	// The last play's date is read back after the device's culture changed: a day later the gift opens.
	[Fact]
	public void TheDailyGiftOpensADayLaterAfterTheDeviceCultureChanged()
	{
		// The current culture is kept so the finally block can restore it for the other tests.
		CultureInfo culture = CultureInfo.CurrentCulture;
		try
		{
			// The first start runs under German culture; after Relaunch the second runs under US
			// culture, and the gift panel at scale 1 shows the date stored in the first run was
			// still read back.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			PlayerPrefs.SetString("LanguageCode", "EN");
			Host.Start("Menu");
			Play("wait 0.1");
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			Relaunch();
			Host.Start("Menu");
			Play("wait 0.5");
			Assert.Equal(1f, ScaleX("Canvas/DailyGiftPanel"));
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void FirstLaunchWritesTheDefaultsAndKeepsTheDailyGiftClosed()
	{
		// Only the language is set, so First, GemCount, Music and Sound start absent, and the
		// assertions below check the values the menu writes itself.
		PlayerPrefs.SetString("LanguageCode", "EN");
		Host.Start("Menu");
		Play("wait 0.5");
		Assert.Equal(500, PlayerPrefs.GetInt("GemCount"));
		Assert.Equal(1, PlayerPrefs.GetInt("Music"));
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.Equal(1, PlayerPrefs.GetInt("First"));
		// A first launch has no saved play date, and the gift stays closed.
		Assert.Equal(0f, ScaleX("Canvas/DailyGiftPanel"));
		// Music is on by default, so the music source starts playing.
		Assert.True(Find<AudioSource>("S&M/MusicManager").isPlaying);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void MenuShowsTheNextLevelAndTheStageOnEveryLoad(bool returning)
	{
		// Seven finished levels make level 8 the next one, and in English it falls in the
		// DISCOVERY stage.
		Seed(7);
		Host.Start("Menu");
		Play("wait 0.1");
		// The returning case loads Menu a second time, so the labels must be set on every load,
		// not only the first.
		if (returning) Play("scene Menu", "wait 0.1");
		Assert.Equal("8", Find<Text>("Canvas/Play/Level").text);
		Assert.Equal("DISCOVERY", Find<Text>("Canvas/Play/Stage").text);
	}

	[Theory]
	[InlineData(25, true)]
	[InlineData(23, false)]
	public void DailyGiftOpensOnlyAWholeDayAfterTheLastPlay(double hoursAgo, bool opens)
	{
		// The gift opens after 25 hours but not after 23; it needs a whole day since the saved
		// play date.
		Seed(4, hoursAgo);
		Host.Start("Menu");
		Play("wait 0.5");
		Assert.Equal(opens ? 1f : 0f, ScaleX("Canvas/DailyGiftPanel"));
	}

	[Fact]
	public void ATakenDailyGiftWaitsADayAgain()
	{
		Seed(4, hoursAgo: 48);
		Host.Start("Menu");
		Play("wait 0.5", "click Canvas/DailyGiftPanel/Close", "wait 0.3");
		// Closing the gift must save a fresh play date, so the next start finds less than a day
		// gone and keeps the gift closed.
		Relaunch();
		Host.Start("Menu");
		Play("wait 0.5");
		Assert.Equal(0f, ScaleX("Canvas/DailyGiftPanel"));
	}

	[Theory]
	[InlineData(99, 0, false)]
	[InlineData(100, 0, true)]
	[InlineData(150, 1, false)]
	public void FacebookPromptFollowsTheGiftFromLevel100Once(int level, int notified, bool opens)
	{
		// Level 99 gets no prompt and its flag stays 0; level 100 gets the prompt once and sets
		// the flag to 1; level 150 with the flag already 1 gets no prompt.
		Seed(level, hoursAgo: 48);
		PlayerPrefs.SetInt("FacebookNotify", notified);
		Host.Start("Menu");
		Play("wait 0.5", "click Canvas/DailyGiftPanel/Close", "wait 0.3");
		Assert.Equal(opens ? 1f : 0f, ScaleX("Canvas/FacebookLoginPanel"));
		// The dark mask behind the prompt fades to alpha 0.8, compared to two decimal places.
		Assert.Equal(opens ? 0.8f : 0f, Find<Image>("Canvas/FacebookMask").color.a, 2);
		Assert.Equal(level >= 100 ? 1 : 0, PlayerPrefs.GetInt("FacebookNotify"));
	}

	/// <summary>
	/// The Play and DailyPuzzle cases click buttons, while the Ramadan and event cases call
	/// MenuController on Main Camera directly; each case must land in Main with only its own mode
	/// flag set.
	/// </summary>
	[Theory]
	[InlineData("click Canvas/Play", false, false, false)]
	[InlineData("click Canvas/DailyPuzzle", true, false, false)]
	[InlineData("call Main Camera MenuController.PlayRamadanPuzzle", false, true, false)]
	[InlineData("call Main Camera MenuController.PlayEventPuzzle", false, false, true)]
	public void EachPlayButtonOpensTheGameInItsMode(string command, bool daily, bool ramadan, bool holiday)
	{
		Seed(4);
		Host.Start("Menu");
		Play("wait 0.1", command, "wait 0.1");
		Assert.Equal("Main", Scene);
		Assert.Equal(daily, GameController.isDailyPuzzleModeActive);
		Assert.Equal(ramadan, GameController.isRamadanModeActive);
		Assert.Equal(holiday, GameController.isEventModeActive);
	}

	// ---- 3. Language -----------------------------------------------------------------------------------

	[Fact]
	public void ChoosingTurkishSavesTheCodesAndReloadsTheMenuInTurkish()
	{
		// Nothing is seeded, so the splash shows the language popup, which is at full scale after
		// 2.5 s.
		Host.Start("Splash");
		Play("wait 2.5");
		Assert.Equal(1f, ScaleX("LanguageCanvas/LanguagePopup"));
		Play("click LanguageCanvas/LanguagePopup/Languages/TR", "wait 1",
			"click LanguageCanvas/LanguagePopup/SelectLanguage", "wait 0.5");
		Assert.Equal("Menu", Scene);
		// With no progress saved, the reloaded menu shows level 1 in the Turkish name of the first
		// stage.
		Assert.Equal("BAŞLANGIÇ", Find<Text>("Canvas/Play/Stage").text);
		Assert.Equal("1", Find<Text>("Canvas/Play/Level").text);
		Assert.Equal("TR", PlayerPrefs.GetString("LanguageCode"));
		Assert.Equal("tr-TR", PlayerPrefs.GetString("CultureInfoCode"));
		// The level packages are rebuilt from the chosen language, so their names change as well.
		Assert.Equal("Başlangıç", LevelSystem.instance.levelPackages[0].packageName);
	}

	[Fact]
	public void ConfirmingTheSavedLanguageOnlyClosesThePopup()
	{
		// The splash has already saved EN by the time the popup is confirmed, so choosing it again
		// changes nothing.
		Host.Start("Splash");
		Play("wait 2.1", "wait 1");
		LevelSystem levels = LevelSystem.instance;
		Play("click LanguageCanvas/LanguagePopup/SelectLanguage", "wait 0.5");
		Assert.Equal(0f, ScaleX("LanguageCanvas/LanguagePopup"));
		// The same LevelSystem object shows that confirming did not reload the levels.
		Assert.Same(levels, LevelSystem.instance);
		Assert.Equal("EN", PlayerPrefs.GetString("LanguageCode"));
	}

	// ---- 4. Level list ---------------------------------------------------------------------------------

	[Fact]
	public void LevelListShowsProgressOpensAFactExpandsAPackageAndPlaysTheCurrentLevel()
	{
		// Four finished levels fill the first group of three (3/3, renamed Completed) and one
		// level of the second (1/3); package 0 has two groups with one done, hence "Level - 1/2".
		// Package 1 and the groups of package 2 stay locked.
		Seed(4);
		Host.Start("Menu");
		Play("click Canvas/Levels", "wait 0.4", "click Canvas/LevelsPanel/LevelList", "wait 0.5");
		Assert.Equal("LevelScene", Scene);
		Assert.Equal("Level - 1/2", Find<Text>("Canvas/Packages/0/PackageButton/SubLevels").text);
		Assert.Equal("Completed", Find("Canvas/Packages/0/Inner/0").name);
		Assert.Equal("3/3", Find<Text>("Canvas/Packages/0/Inner/0/CompletedLevels").text);
		Assert.Equal("1/3", Find<Text>("Canvas/Packages/0/Inner/1/CompletedLevels").text);
		Assert.False(Find<Button>("Canvas/Packages/1/PackageButton").interactable);
		Assert.False(Find<Button>("Canvas/Packages/2/Inner/0/Button").interactable);

		// A completed group's button opens the fact popup with that group's fact.
		Play("click Canvas/Packages/0/Inner/0/Button", "wait 0.6");
		Assert.Equal(LevelSystem.instance.popupDatas[0], Find<Text>("Canvas/InfoPanel/Desc").text);

		Play("click Canvas/Packages/0/PackageButton", "wait 0.7");
		Assert.Equal("Opened", Find("Canvas/Packages/0").name);
		// The package's name records its state; opened, its inner list is 106 high, and closed it
		// is 0. The 0.7 s waits let each animation finish.
		Assert.Equal(106f, Find<RectTransform>("Canvas/Packages/0/Inner").sizeDelta.y);
		Play("click Canvas/Packages/0/PackageButton", "wait 0.7");
		Assert.Equal("Closed", Find("Canvas/Packages/0").name);
		Assert.Equal(0f, Find<RectTransform>("Canvas/Packages/0/Inner").sizeDelta.y);

		// The mode flag is static and outlives a scene, so it is set here to check that starting a
		// level from the list clears it.
		GameController.isEventModeActive = true; // a holiday puzzle was played before
		// Group 1 holds the current level, the fifth, and its button loads Main.
		Play("click Canvas/Packages/0/Inner/1/Button");
		Assert.Equal("Main", Scene);
		Assert.False(GameController.isEventModeActive);
	}

	// ---- 13. Store -------------------------------------------------------------------------------------

	[Fact]
	public void StoreShowsPricesAnswersBuyingUnpaidAndOpensTheProPanelAndTheAdvantageOffer()
	{
		Seed(4);
		Host.Start("Menu");
		Play("click Canvas/Store", "wait 0.3");
		Assert.Equal(1f, ScaleX("Canvas/StorePanel"));
		// Prices show the amount followed by the currency code.
		Assert.Equal("1.99 USD", Find<Text>("Canvas/StorePanel/GemsSmall/Prize").text);
		Assert.Equal("39.99 USD", Find<Text>("Canvas/StorePanel/GemsMega/Prize").text);
		// The purchase comes back unpaid, so the gem count stays at the 500 from Seed.
		Assert.Contains("Purchase of gems_small not paid: nothing granted", Play("click Canvas/StorePanel/GemsSmall"));
		Assert.Equal(500, PlayerPrefs.GetInt("GemCount"));

		Play("click Canvas/StorePanel/Pro", "wait 0.3");
		Assert.Equal(0f, ScaleX("Canvas/StorePanel"));
		Assert.Equal(1f, ScaleX("Canvas/ProPanel"));
		Assert.Equal("3.99 USD/Week", Find<Text>("Canvas/ProPanel/Buy/ProPrize").text);
		// The note repeats the weekly price.
		Assert.Contains("3.99 USD", Find<Text>("Canvas/ProPanel/Note").text);

		// The offer is opened through a direct call; after about 1.5 s its timer reads 47:59:5x, a
		// 48-hour offer counting down, with the regex allowing 50 to 59 seconds for frame timing.
		Play("click Canvas/ProPanel/Close", "call Canvas/StorePanel StoreController.SetAdvantagePanelState true", "wait 1.5");
		Assert.Equal(1f, ScaleX("Canvas/AdvantagePanel"));
		Assert.Matches("^47:59:5[0-9]$", Find<Text>("Canvas/AdvantagePanel/PackageTimerBasic").text);
		Assert.True(Find<PackageTimerBasic>("Canvas/AdvantagePanel/PackageTimerBasic").isActive);

		Play("click Canvas/AdvantagePanel/Close", "click Canvas/Store", "wait 1.2");
		// Once started, the offer also appears in the store with its own price and the same
		// countdown.
		Assert.True(Find("Canvas/StorePanel/AdvantagePackage").activeInHierarchy);
		Assert.Equal("4.99 USD", Find<Text>("Canvas/StorePanel/AdvantagePackage/Buy/Prize").text);
		Assert.Matches("^47:59:5[0-9]$", Find<Text>("Canvas/StorePanel/AdvantagePackage/PackageTimer").text);
	}

	[Fact]
	public void AdvantageOfferDisappearsFromTheStoreWhenItsTimeIsUp()
	{
		Seed(4);
		// An expiry an hour ahead shows the package as soon as the menu starts.
		PlayerPrefs.SetString("AdvantagePackageExpireDate", DateTime.Now.AddHours(1).ToString("yyyy-MM-ddTHH:mm:ss"));
		Host.Start("Menu");
		Play("wait 0.1");
		Assert.True(Find("Canvas/StorePanel/AdvantagePackage").activeSelf);

		// With the expiry moved a second into the past, reopening the store hides the package, and
		// its timer reads 00:00:00 rather than a negative time.
		PlayerPrefs.SetString("AdvantagePackageExpireDate", DateTime.Now.AddSeconds(-1).ToString("yyyy-MM-ddTHH:mm:ss"));
		Play("click Canvas/Store", "wait 0.1");
		Assert.False(Find("Canvas/StorePanel/AdvantagePackage").activeSelf);
		Assert.Equal("00:00:00", Find<Text>("Canvas/StorePanel/AdvantagePackage/PackageTimer").text);
	}

	// ---- 15. Facebook ----------------------------------------------------------------------------------

	[Fact]
	public void FacebookLoginIsRefusedOnTheErrorPanelAndLogoutSignsOut()
	{
		Seed(4);
		Host.Start("Menu");
		Play("click Canvas/Settings", "wait 0.4");
		// Login is refused with "User cancelled login", and the loading canvas shows its error
		// object in place of the loading animation.
		Assert.Contains("User cancelled login", Play("click Canvas/SettingsPanel/FacebookLogin"));
		Assert.True(Find<Canvas>("FacebookLoadingCanvas").enabled);
		Assert.True(Find("FacebookLoadingCanvas/ErrorObject").activeSelf);
		Assert.False(Find("FacebookLoadingCanvas/LoadingAnimator").activeSelf);

		// Two seconds later the loading canvas hides, and logout still prints that the player
		// signed out.
		Play("wait 2");
		Assert.False(Find<Canvas>("FacebookLoadingCanvas").enabled);
		Assert.Contains("Signed out", Play("click Canvas/SettingsPanel/FacebookLogout", "wait 0.1"));
	}

	[Fact]
	public void LoggedInPlayerSeesTheLoginButtonLocked()
	{
		Seed(4);
		// A saved login status of 1 locks the login button and labels it LOGGED IN.
		PlayerPrefs.SetInt("FacebookLoginStatus", 1);
		Host.Start("Menu");
		Play("wait 0.1");
		Assert.False(Find<Button>("Canvas/SettingsPanel/FacebookLogin").interactable);
		Assert.Equal("LOGGED IN", Find<Text>("Canvas/SettingsPanel/FacebookLogin/Text").text);
	}

	// ---- 16. Reminders ---------------------------------------------------------------------------------

	[Fact]
	public void RemindersAreScheduledAtStartTheHintOnPauseAndALanguageChangeCancelsThem()
	{
		// SolvedWords holds answers already found, and the pause reminder below hints at an answer
		// not in this list.
		Seed(12, hoursAgo: 48);
		PlayerPrefs.SetString("SolvedWords", "SHOWER");
		Host.Start("Menu");
		Play("wait 0.1");
		// Starting the menu schedules ids 0 and 2, due in 24 and 128 hours.
		Assert.Equal(new[] { 0, 2 }, NotificationManager.Scheduled.Keys);
		Assert.Equal(24, NotificationManager.Scheduled[0].Delay.TotalHours);
		Assert.Equal(128, NotificationManager.Scheduled[2].Delay.TotalHours);

		// Taking the daily gift adds its own reminder beside them.
		Play("click Canvas/DailyGiftPanel/Close", "wait 0.3");
		Assert.Equal(new[] { 0, 2, 10 }, NotificationManager.Scheduled.Keys);

		// Pausing adds id 1, due in 48 hours, naming the unsolved WHOSE rather than the solved
		// SHOWER.
		Play("pause", "resume");
		Assert.Equal(48, NotificationManager.Scheduled[1].Delay.TotalHours);
		Assert.EndsWith("One of the answers is 'WHOSE'", NotificationManager.Scheduled[1].Message);

		// Choosing Turkish from the settings saves the new code and cancels every scheduled
		// reminder.
		Play("click Canvas/Settings", "wait 0.4", "click Canvas/SettingsPanel/Language", "wait 1",
			"click LanguageCanvas/LanguagePopup/Languages/TR", "click LanguageCanvas/LanguagePopup/SelectLanguage", "wait 0.5");
		Assert.Equal("TR", PlayerPrefs.GetString("LanguageCode"));
		Assert.Empty(NotificationManager.Scheduled);
	}

	// A reminder left from an earlier run (id 1) stays below level 10, is replaced from level 10 on, and every
	// reminder goes once no level is left (18 levels).
	[Theory]
	[InlineData(9, new[] { 1 })]
	[InlineData(10, new[] { 0, 2 })]
	[InlineData(18, new int[0])]
	public void RemindersAtStartFollowTheProgress(int level, int[] scheduled)
	{
		// Id 1 is scheduled before the menu starts, standing for a reminder left from an earlier
		// run.
		NotificationManager.SendCustom(new NotificationParams { Id = 1, Delay = TimeSpan.FromHours(48), Message = "old" });
		Seed(level);
		Host.Start("Menu");
		Play("wait 0.1");
		Assert.Equal(scheduled, NotificationManager.Scheduled.Keys);
	}

	// ---- 17. Sound and music ---------------------------------------------------------------------------

	[Fact]
	public void ButtonsClickPopsRiseInPitchAndMusicSwitchesOffAndOn()
	{
		Seed(4);
		Host.Start("Menu");
		Play("click Canvas/Store");
		AudioSource main = Find<AudioSource>("S&M/SoundManager/Main");
		// A button click plays Click1 on the Main source.
		Assert.Equal("Click1", main.clip.name);
		Assert.True(main.isPlaying);

		Play("call S&M/SoundManager SoundManager.PlayPopSound", "call S&M/SoundManager SoundManager.PlayPopSound",
			"call S&M/SoundManager SoundManager.PlayPopSound");
		// Each pop plays one seventh higher than the one before: the third plays at 1 + 2/7 ≈
		// 1.2857, while the index has already moved on to 3.
		Assert.Equal(3, SoundManager.instance.popSoundIndex);
		Assert.Equal(1f + 2f / 7f, Find<AudioSource>("S&M/SoundManager/Pop").pitch, 4);

		AudioSource music = Find<AudioSource>("S&M/MusicManager");
		Assert.True(music.isPlaying);
		// The Music toggle stops the playing music, and a second click starts it again.
		Play("click Canvas/StorePanel/Close", "click Canvas/Settings", "wait 0.4", "click Canvas/SettingsPanel/Music");
		Assert.False(music.isPlaying);
		Play("click Canvas/SettingsPanel/Music");
		Assert.True(music.isPlaying);
	}
}
