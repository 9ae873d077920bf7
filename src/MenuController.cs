/*
 * Drives the main menu scene: it seeds first-run settings in stored preferences, decides at start
 * which event, daily puzzle and daily gift entries to offer, and wires menu buttons to panel
 * tweens, settings toggles, sharing, mail and scene loads. Persistent state lives in PlayerPrefs
 * keys shared with other scripts, such as LastSubmittedLevel, Music, Sound and PlayDate, while
 * static fields carry flags across reloads of this scene within one run. Awake must run before
 * Start, because on a first run Start reads the defaults that Awake writes. Panels are shown by
 * tweening their X scale and fading a dimming mask, and hidden by reversing both.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using DG.Tweening.Core;
using UnityEngine.UI;
using System.Linq;
using Facebook.Unity;
using TapticPlugin;
using System.Globalization;
using UnityEngine.Purchasing;
using Lean.Localization;
using Fabric.Answers;
using GameAnalyticsSDK;

public class MenuController : MonoBehaviour {

    public CanvasGroup canvasGroup;
    public Text lastSubmittedLevelText;
    public Text currentStageText;
    /// <summary>
    /// Static, so it survives reloads of the menu scene within one run; closing the gift panel sets
    /// it, and while it is true dayCheck does not reopen the panel.
    /// </summary>
    public static bool dailyGiftState;
    /// <summary>
    /// Copies of the Sound and Music preferences; Start fills both and ChangeMusicSetting keeps
    /// musicIsActive current, but the sound toggle reads its state from SoundManager instead.
    /// </summary>
    public bool soundIsActive;
    public bool musicIsActive;
    /// <summary>
    /// Overlays shown when the matching setting is off; the parent's Image is hidden at the same
    /// time.
    /// </summary>
    public GameObject soundPassiveObject;
    public GameObject musicPassiveObject;

    [Header("Store")]
    public Button dailyPuzzleButton;
    public Button restoreButton;
    public Button storeButton;
    // Event
    public Button holidayEventButton;
    public GameObject ramadanObjects;
    public Button ramadanEventButton;


    [Header("Panels")]
    public Transform dailyGiftPanel;
    public Transform contactUsPanel;
    public Transform settingsPanel;
    public Transform levelsPanel;
    public Transform proPanel;
    public Transform facebookLoginPanel;
    public Image infoPanelBG;
    public Image infoPanel;
    public Image facebookLoginPanelMask;
    public Image mask;

    /// <summary>
    /// Static guard, so analytics initialisation runs once per process and not on every return to
    /// the menu.
    /// </summary>
    private static bool isLoaded;

    /// <summary>
    /// Static and never cleared here, so on the app's very first run every menu load skips the
    /// daily gift check.
    /// </summary>
    private static bool firstSession;
    /// <summary>
    /// Text of the info popup opened last; Share quotes it.
    /// </summary>
    public static string currentInfo;

    #region Monobehaviour
    private void Awake()
    {
        // A zero First key marks a fresh install, because GetInt returns 0 for a missing key.
        if (PlayerPrefs.GetInt("First") == 0)
        {
            PlayerPrefs.SetInt("GemCount", 500);
            PlayerPrefs.SetInt("Music", 1);
            PlayerPrefs.SetInt("Sound", 1);
            PlayerPrefs.SetInt("First", 1);
            // PlayDate is set one day back, so on the next launch dayCheck sees a gap of at least
            // one day and opens the gift panel, unless the gift panel was closed in between and
            // rewrote the date.
            PlayerPrefs.SetString("PlayDate", System.DateTime.Now.AddDays(-1).ToString("s"));

            firstSession = true;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Seasonal buttons are offered only when the current language is Turkish; both branches
        // also turn on the shared event decoration object.
        if (LeanLocalization.CurrentLanguage == "Turkish")
        {
            // Ramazan
            DateTime currentDateTime = System.DateTime.Now;
            // June days 3 to 9 inclusive: day 9 passes, day 10 fails. The holiday button shows
            // only while the stored event index is below the event list's length, so it stays
            // hidden once every event puzzle is done.
            if (currentDateTime.Day >= 3 && currentDateTime.Day < 10 && currentDateTime.Month == 6)
            {
                if (PlayerPrefs.GetInt("EventPuzzleIndex") < WordGameCollection.instance.eventWordListData.wordListObjects.Count)
                {
                    ramadanObjects.gameObject.SetActive(true);
                    holidayEventButton.gameObject.SetActive(true);
                }
            }
            else
            {
                // Outside that window the Ramadan button shows for under 29 days after a fixed
                // start, measured in TotalDays (28.5 passes, 29.0 fails), and only while Ramadan
                // puzzles remain.
                DateTime RamazanDateTime = new DateTime(2019, 5, 6);
                TimeSpan dateDifference = System.DateTime.Now - RamazanDateTime;
                if (dateDifference.TotalDays > 0 && dateDifference.TotalDays < 29 && PlayerPrefs.GetInt("RamadanPuzzleIndex") < WordGameCollection.instance.ramadanWordListData.wordListObjects.Count)
                {
                    ramadanObjects.gameObject.SetActive(true);
                    ramadanEventButton.gameObject.SetActive(true);
                }
            }
        }


        // Replaces any inspector reference with the active scene object named ProPanel; Find
        // returns null when none is active, and reading transform then throws.
        proPanel = GameObject.Find("ProPanel").transform;

        // Music Settings
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            musicIsActive = true;
        }
        else
        {
            musicIsActive = false;
        }

        // Sound Settings
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            soundIsActive = true;
        }
        else
        {
            soundIsActive = false;
        }

        // Sets the off overlays from the preferences just read, before any toggle is pressed.
        CheckMusic();
        CheckSound();

        // On the first menu load of a run the level labels keep their scene values; on later loads
        // they are filled from stored progress.
        if (!isLoaded)
        {
            GameAnalytics.Initialize();
            isLoaded = true;
        }
        else
        {
            SetLevelProperties();
        }

        if (!firstSession)
        {
            dayCheck();
        }

        // Hide Restore Button
        restoreButton.gameObject.SetActive(false);
        // Runs last in Start and decides whether today's daily puzzle can still be started.
        DailyPuzzleCheck();
    }

    private void Update()
    {

    }
    #endregion

    private void DailyPuzzleCheck()
    {
        // Any stored value other than today's index, including a missing key read as 0, counts as
        // not yet played.
        int currentDay = GameController.DayIndex();
        // The key holds the year and the day of the year of the last finished daily puzzle.
        // Writing 0 here keeps the button open until that key is set to the current day.
        if (currentDay != PlayerPrefs.GetInt("DailyPuzzleDayIndex"))
        {
            PlayerPrefs.SetInt("DailyPuzzleDayIndex", 0);
            dailyPuzzleButton.interactable = true;
        }
        else
        {
            dailyPuzzleButton.interactable = false;
        }
    }

    public void FacebookLoginCheck()
    {
        // Prompts once only: it needs at least 100 submitted levels, a login state of 0 and no
        // earlier prompt, and setting FacebookNotify stops later prompts even if the player
        // dismisses this one.
        if (PlayerPrefs.GetInt("LastSubmittedLevel") >= 100 && PlayerPrefs.GetInt("FacebookState") == 0 && PlayerPrefs.GetInt("FacebookNotify") == 0)
        {
            SetFacebookLoginPanelStatus(true);
            PlayerPrefs.SetInt("FacebookNotify", 1);
        }
    }
    public void SetLevelProperties()
    {
        // Shows the next level to play: a stored 41 displays as 42, and a missing key displays 1.
        lastSubmittedLevelText.text = string.Empty + (PlayerPrefs.GetInt("LastSubmittedLevel") + 1);
        if (LevelSystem.instance)
        {
            // Upper-cases with the stored culture, defaulting to tr-TR, where a dotted i becomes İ
            // rather than I.
            currentStageText.text = LevelSystem.instance.levelData.packageName.ToUpper(new CultureInfo(PlayerPrefs.GetString("CultureInfoCode", "tr-TR")));
        }
    }
    public void ShowInfo(int index)
    {
        SetInfoPanelState(true, index);
    }
    public void CloseInfo()
    {
        SetInfoPanelState(false);
    }

    public void PrivacyPolicy()
    {
        Application.OpenURL("https://www.studio.example/hidden-wordz");
    }

    public void ContactUs()
    {
        string email = "ingame@studio.example";
        string subject = MyEscapeURL("Word Universe");
        string version = Application.version;
        string body = LeanLocalization.GetTranslationText("Description");
        string versionText = LeanLocalization.GetTranslationText("Version");
        string language = LeanLocalization.GetTranslationText("System Language");
        string device = LeanLocalization.GetTranslationText("Device Type");
        string operatingSystem = LeanLocalization.GetTranslationText("OS_Version");
        string level = LeanLocalization.GetTranslationText("Level");

        // Detail lines are joined with CRLF and the whole body is escaped once, so labels and
        // values travel as a single mailto query value.
        body = MyEscapeURL(body + " : \r\n" + versionText + " : " + version + "\r\n" + language + " : " + Application.systemLanguage.ToString() + "\r\n" + device + " : " + SystemInfo.deviceModel + "\r\n" + operatingSystem + " : " + SystemInfo.operatingSystem + "\r\n" + level + " : " + PlayerPrefs.GetInt("LastSubmittedLevel"));
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);

        Debug.Log("ContactUs");
    }

    private string MyEscapeURL(string url)
    {
        // EscapeURL encodes spaces as '+', which mail clients take literally in a mailto link, so
        // each '+' becomes %20: "Word Universe" turns into Word%20Universe. A literal '+' in the
        // input is already encoded as %2B and is left alone.
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public void SetFacebookLoginPanelStatus(bool isActive)
    {
        if (isActive)
        {
            // Killing running tweens first lets a quick open and close stop the earlier animation
            // instead of two tweens driving the same scale. Opening copies the Y scale into X,
            // since hiding collapses only X to zero.
            facebookLoginPanel.DOKill();
            facebookLoginPanel.DOScaleX(facebookLoginPanel.localScale.y, 0.15f);
            // While the mask is a raycast target it takes taps meant for the menu behind the open
            // panel.
            facebookLoginPanelMask.GetComponent<Image>().raycastTarget = true;
            facebookLoginPanelMask.GetComponent<Image>().DOKill();
            facebookLoginPanelMask.GetComponent<Image>().DOFade(0.8f, 0.2f);
        }
        else
        {
            facebookLoginPanel.DOKill();
            facebookLoginPanel.DOScaleX(0, 0.15f);
            facebookLoginPanelMask.GetComponent<Image>().raycastTarget = false;
            facebookLoginPanelMask.GetComponent<Image>().DOKill();
            facebookLoginPanelMask.GetComponent<Image>().DOFade(0, 0.2f);
        }
    }

    public void SetDailyGiftPanelState(bool isActive)
    {
        if (isActive)
        {
            dailyGiftPanel.DOKill();
            dailyGiftPanel.DOScaleX(dailyGiftPanel.localScale.y, 0.15f);
            // The gift, contact and pro panels share this one mask, so they dim the menu in the
            // same way.
            Image targetMask = mask;
            targetMask.GetComponent<Image>().raycastTarget = true;
            targetMask.GetComponent<Image>().DOKill();
            targetMask.GetComponent<Image>().DOFade(0.8f, 0.2f);
        }
        else
        {
            // Closing marks the gift as handled for this run, then gives the login prompt a chance
            // to appear.
            dailyGiftState = true;
            // The gift is taken today, so the next one waits a day from now.
            PlayerPrefs.SetString("PlayDate", System.DateTime.Now.ToString("s"));
            dailyGiftPanel.DOKill();
            dailyGiftPanel.DOScaleX(0, 0.15f);
            Image targetMask = mask;
            targetMask.GetComponent<Image>().raycastTarget = false;
            targetMask.GetComponent<Image>().DOKill();
            targetMask.GetComponent<Image>().DOFade(0, 0.2f);
            FacebookLoginCheck();
        }
    }

    public void SetContactUsPanelState(bool isActive)
    {
        if (isActive)
        {
            contactUsPanel.DOKill();
            contactUsPanel.DOScaleX(contactUsPanel.localScale.y, 0.15f);
            Image targetMask = mask;
            targetMask.GetComponent<Image>().raycastTarget = true;
            targetMask.GetComponent<Image>().DOKill();
            // Contact and pro panels dim to 0.5 alpha, lighter than the 0.8 used for the gift and
            // login panels.
            targetMask.GetComponent<Image>().DOFade(0.5f, 0.2f);
        }
        else
        {
            contactUsPanel.DOKill();
            contactUsPanel.DOScaleX(0, 0.15f);
            Image targetMask = mask;
            targetMask.GetComponent<Image>().raycastTarget = false;
            targetMask.GetComponent<Image>().DOKill();
            targetMask.GetComponent<Image>().DOFade(0f, 0.2f);
        }
    }

    public void SetStorePanelState(bool isActive)
    {
        if (isActive)
        {
            // Store visibility is handled by the StoreController singleton rather than tweened
            // here.
            StoreController.instance.Show();
        }
        else
        {
            StoreController.instance.Hide();
        }
    }

    public void SetProPanelState(bool isActive)
    {
        if (isActive)
        {
            // Closes the store before opening the pro panel, so the two are not shown together.
            SetStorePanelState(false);
            proPanel.DOKill();
            proPanel.DOScaleX(proPanel.localScale.y, 0.15f);
            Image targetMask = mask;
            targetMask.GetComponent<Image>().raycastTarget = true;
            targetMask.GetComponent<Image>().DOKill();
            targetMask.GetComponent<Image>().DOFade(0.5f, 0.2f);
        }
        else
        {
            proPanel.DOKill();
            proPanel.DOScaleX(0, 0.15f);
            Image targetMask = mask;
            targetMask.GetComponent<Image>().raycastTarget = false;
            targetMask.GetComponent<Image>().DOKill();
            targetMask.GetComponent<Image>().DOFade(0f, 0.2f);
        }
    }

    public void Share()
    {
        // If no info popup has been opened yet, a null currentInfo concatenates as an empty
        // string.
        string infoText = LeanLocalization.GetTranslationText("Did you know?") + " '" + currentInfo + "' " + LeanLocalization.GetTranslationText("You can find many more by playing Word Universe!") + "  http://bit.ly/worduniverse";
        Debug.Log("Share > " + infoText);
        // Needs a NativeTextShare component on this same GameObject.
        GetComponent<NativeTextShare>().ShareText(infoText);
        Answers.LogCustom("Bilgi Paylaşıldı: " + currentInfo);
    }

    /// <summary>
    /// index selects the popupDatas entry and must be in range when showing; hiding ignores it.
    /// </summary>
    public void SetInfoPanelState(bool isActive, int index = 0)
    {
        if (isActive)
        {
            infoPanelBG.DOKill();
            infoPanelBG.raycastTarget = true;
            infoPanelBG.DOFade(0.8f, 0.5f);

            infoPanel.DOKill();
            infoPanel.raycastTarget = true;
            infoPanel.DOFade(1f, 0.3f);

            // Activate Children
            for (int i = 0; i < infoPanel.transform.childCount; i++)
            {
                // Button children get their Image raycast target switched along with the panel, so
                // hidden buttons take no taps.
                if (infoPanel.transform.GetChild(i).GetComponent<Button>())
                {
                    infoPanel.transform.GetChild(i).GetComponent<Image>().raycastTarget = true;
                }

                // Children with more than one child of their own are treated as groups and scaled
                // in to 0.41 after a 0.2 s delay, so the background fade starts first.
                if (infoPanel.transform.GetChild(i).childCount > 1)
                {
                    infoPanel.transform.GetChild(i).DOKill();
                    infoPanel.transform.GetChild(i).DOScale(Vector2.one * 0.41f, 0.3f).SetDelay(0.2f);
                }

                // Each child fades through its Image, or through its Text when it has no Image;
                // children with neither are left unchanged.
                if (infoPanel.transform.GetChild(i).GetComponent<Image>())
                {
                    infoPanel.transform.GetChild(i).GetComponent<Image>().DOKill();
                    infoPanel.transform.GetChild(i).GetComponent<Image>().DOFade(1, 0.3f);
                }
                else
                {
                    if (infoPanel.transform.GetChild(i).GetComponent<Text>())
                    {
                        infoPanel.transform.GetChild(i).GetComponent<Text>().DOKill();
                        infoPanel.transform.GetChild(i).GetComponent<Text>().DOFade(1, 0.3f);
                    }
                }
            }

            currentInfo = LevelSystem.instance.popupDatas[index];
            // The popup text goes into a child named Desc, which must exist under the panel.
            infoPanel.transform.Find("Desc").GetComponent<Text>().text = LevelSystem.instance.popupDatas[index];
        }
        else
        {
            infoPanelBG.DOKill();
            infoPanelBG.raycastTarget = false;
            infoPanelBG.DOFade(0f, 0.3f);

            infoPanel.DOKill();
            infoPanel.raycastTarget = false;
            infoPanel.DOFade(0, 0.2f);

            // Deactivate Children
            for (int i = 0; i < infoPanel.transform.childCount; i++)
            {
                if (infoPanel.transform.GetChild(i).GetComponent<Button>())
                {
                    infoPanel.transform.GetChild(i).GetComponent<Image>().raycastTarget = false;
                }

                if (infoPanel.transform.GetChild(i).childCount > 1)
                {
                    infoPanel.transform.GetChild(i).DOKill();
                    // Groups shrink to zero on close, so the next open scales them up from
                    // nothing.
                    infoPanel.transform.GetChild(i).DOScale(Vector2.zero, 0.3f);
                }

                if (infoPanel.transform.GetChild(i).GetComponent<Image>())
                {
                    infoPanel.transform.GetChild(i).GetComponent<Image>().DOKill();
                    infoPanel.transform.GetChild(i).GetComponent<Image>().DOFade(0, 0.3f);
                }
                else
                {
                    if (infoPanel.transform.GetChild(i).GetComponent<Text>())
                    {
                        infoPanel.transform.GetChild(i).GetComponent<Text>().DOKill();
                        infoPanel.transform.GetChild(i).GetComponent<Text>().DOFade(0, 0.3f);
                    }
                }
            }
        }
    }

    public void SetSettingsPanelState(bool isActive)
    {
        // Stopping a running slide also drops its OnComplete, so the new slide's callback is the
        // one that restores input.
        settingsPanel.transform.DOKill();
        // The whole menu ignores taps during the 0.3 s slide and takes them again when the slide
        // ends.
        canvasGroup.blocksRaycasts = false;
        if (isActive)
        {
            settingsPanel.transform.DOLocalMoveX(Mathf.Abs(0), 0.3f).SetEase(Ease.Linear).OnComplete(delegate
            {
                canvasGroup.blocksRaycasts = true;
            });
        }
        else
        {
            // Settings leaves to local x = -500, on the opposite side from the levels panel, which
            // leaves to +500.
            settingsPanel.transform.DOLocalMoveX(-Mathf.Abs(500), 0.3f).SetEase(Ease.Linear).OnComplete(delegate
            {
                canvasGroup.blocksRaycasts = true;
            });
        }
    }

    public void SetLevelsPanelState(bool isActive)
    {
        levelsPanel.transform.DOKill();
        canvasGroup.blocksRaycasts = false;
        if (isActive)
        {
            levelsPanel.transform.DOLocalMoveX(Mathf.Abs(0), 0.3f).SetEase(Ease.Linear).OnComplete(delegate
            {
                canvasGroup.blocksRaycasts = true;
            });
        }
        else
        {
            levelsPanel.transform.DOLocalMoveX(Mathf.Abs(500), 0.3f).SetEase(Ease.Linear).OnComplete(delegate
            {
                canvasGroup.blocksRaycasts = true;
            });
        }
    }

    public void Play()
    {
        // Static mode flags survive the scene load; each entry point sets its own flag and clears
        // the other two, so a mode from an earlier game does not carry over.
        GameController.isDailyPuzzleModeActive = false;
        GameController.isRamadanModeActive = false;
        GameController.isEventModeActive = false;

        SceneManager.LoadScene("Main");
    }

    public void PlayDailyPuzzle()
    {
        GameController.isDailyPuzzleModeActive = true;
        GameController.isRamadanModeActive = false;
        GameController.isEventModeActive = false;
        SceneManager.LoadScene("Main");
    }

    public void PlayRamadanPuzzle()
    {
        GameController.isDailyPuzzleModeActive = false;
        GameController.isRamadanModeActive = true;
        GameController.isEventModeActive = false;
        SceneManager.LoadScene("Main");
    }

    public void PlayEventPuzzle()
    {
        GameController.isDailyPuzzleModeActive = false;
        GameController.isRamadanModeActive = false;
        GameController.isEventModeActive = true;
        SceneManager.LoadScene("Main");
    }

    public void Levels()
    {
        SceneManager.LoadScene("LevelScene");
    }


    // Methods
    private void CheckMusic()
    {
        // On: hide the off overlay and show the button's own image; off: the reverse.
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            musicPassiveObject.gameObject.SetActive(false);
            musicPassiveObject.transform.parent.GetComponent<Image>().enabled = true;
        }
        else
        {
            musicPassiveObject.gameObject.SetActive(true);
            musicPassiveObject.transform.parent.GetComponent<Image>().enabled = false;
        }
    }

    private void CheckSound()
    {
        Debug.Log("Sound Setting : " + PlayerPrefs.GetInt("Sound"));
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            soundPassiveObject.gameObject.SetActive(false);
            soundPassiveObject.transform.parent.GetComponent<Image>().enabled = true;
        }
        else
        {
            soundPassiveObject.gameObject.SetActive(true);
            soundPassiveObject.transform.parent.GetComponent<Image>().enabled = false;
        }
    }

    public void ChangeMusicSetting()
    {
        // Toggles the stored flag; a missing Music key reads as 0 and so becomes 1.
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            PlayerPrefs.SetInt("Music", 0);
            musicIsActive = false;
        }
        else
        {
            PlayerPrefs.SetInt("Music", 1);
            musicIsActive = true;
        }

        // A music manager active in the scene is told to reread the new preference.
        if (GameObject.Find("MusicManager"))
        {
            GameObject.Find("MusicManager").GetComponent<MusicManager>().CheckMusicState();
        }
        CheckMusic();
    }

    public void ChangeSoundSetting()
    {
        // SoundManager does the toggle itself, and the button art follows its isSoundActive state
        // rather than the stored preference; without a SoundManager nothing changes.
        if (SoundManager.instance)
        {
            SoundManager.instance.ChangeSoundManagerStatus();

            if (SoundManager.instance.isSoundActive)
            {
                soundPassiveObject.gameObject.SetActive(false);
                soundPassiveObject.transform.parent.GetComponent<Image>().enabled = true;
            }
            else
            {
                soundPassiveObject.gameObject.SetActive(true);
                soundPassiveObject.transform.parent.GetComponent<Image>().enabled = false;
            }
        }
    }

    public void dayCheck()
    {
        string dateBytes = PlayerPrefs.GetString("PlayDate");
        // Written in the sortable form, which parses in every culture, so a change of device
        // locale between runs still reads it.
        DateTime oldDate = Convert.ToDateTime(dateBytes);
        DateTime newDate = System.DateTime.Now;
        Debug.Log("LastDay: " + oldDate);
        Debug.Log("CurrDay: " + newDate);

        // Days counts whole days only: a gift taken at 20:00 and a launch at 08:00 next morning
        // are 12 hours apart, so Days is 0 and no panel opens.
        if (newDate.Subtract(oldDate).Days >= 1 && dailyGiftState == false)
        {
            SetDailyGiftPanelState(true);
        }
    }
    public void TapticTilt(int index)
    {
        // The int from the UI event is cast straight to an ImpactFeedback value, so it must follow
        // that enum's numbering.
        TapticManager.Impact((ImpactFeedback)index);
    }

    public void PlayButtonSound()
    {
        if (SoundManager.instance)
        {
            // The click plays only when a SoundManager exists in the scene.
            SoundManager.instance.PlayNormalSound((int)AudioClips.Click1);
        }
    }
}
