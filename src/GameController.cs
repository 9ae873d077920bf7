/*
 * Runs one round of a crossword word game: it picks a colour template, restores saved progress,
 * checks each traced word against the grid's word blocks, sells hints and auto-solves for gems,
 * and finishes the level in one of four modes. The static flags for daily, Ramadan and event mode
 * pick the branch throughout, and in the save and load methods they are checked in the order
 * Ramadan, event, daily, then normal, which selects the PlayerPrefs key suffix. SetAllCharacters
 * must run after wordBlocks is filled, and it ends in GetLevelData, which restores saved progress.
 * CheckWord marks blocks done, CheckAllWords calls GameFinish once none is left, and GameFinish
 * starts the mode's finish coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using DG.Tweening;

using TapticPlugin;

using GameAnalyticsSDK;

using System.Linq;

using System.Globalization;

using Assets.SimpleAndroidNotifications;
using UnityEngine.EventSystems;
using Crashlytics = Fabric.Crashlytics.Crashlytics;

using System;

/// <summary>
/// Expects InputController, WordGameGenerator, CrosswordsAlgorithm and, in daily mode,
/// DailyPuzzleModeController on the same GameObject, because they are fetched with GetComponent
/// throughout.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// The grid's words. A block's isDone flag decides when the level ends, and list order fixes
    /// both the order of the saved solved-word string and which block SolveRandomWord and
    /// StartDrawTutorial take first.
    /// </summary>
    public List<WordBlock> wordBlocks = new List<WordBlock>();
    /// <summary>
    /// Rebuilt by SetAllCharacters with duplicates removed, because crossing words share cells. Its
    /// index order is the key of the saved CopyCharacters string, so it must be built the same way
    /// when saving and when loading.
    /// </summary>
    public List<CellObject> cellObjects = new List<CellObject>();

    /// <summary>
    /// Solved words as strings, with no duplicates: CheckWord and PlaceWordBlock both test Contains
    /// before adding.
    /// </summary>
    public List<string> solvedWordList;

    /// <summary>
    /// One-way latch set by GameFinish. It keeps GameFinish from running twice, stops SaveLevelData
    /// and stops ButtonShake.
    /// </summary>
    public bool isFinished = false;

    /// <summary>
    /// Static, so these flags outlive scene loads and must be set before this scene's Awake reads
    /// them.
    /// </summary>
    public static bool isDailyPuzzleModeActive;
    public static bool isRamadanModeActive;
    public static bool isEventModeActive;

    public RamadanLevelFinishController ramadanLevelFinishController;
    public DailyPuzzleLevelFinishController dailyPuzzleLevelFinishController;
    public LevelFinishController levelFinishController;
    public InputController inputController;
    public WordGameGenerator wordGameGenerator;
    public RateUsController rateUsController;
    public Transform characterPool;
    public InputField inputField;

    /// <summary>
    /// Cells a hint may still reveal. FillCopyList rebuilds it before each hint.
    /// </summary>
    public List<CellObject> copyCharacters;

    public SpriteRenderer backgroundSprite;
    public SpriteRenderer mountainsSprite;

    public Sprite[] backgroundAssets;

    public Transform extraWordsTutorialPanel;
    public Transform gameFinishPanel;
    public Transform noAdsPanel;
    public Image noAdsPanelMask;

    /// <summary>
    /// Only SetTemplateColor can set this to true, and only in normal mode. SetColors and
    /// GridFadeAnimation read it to pick cell colours.
    /// </summary>
    public bool darkTemplate = false;

    /// <summary>
    /// Template names matched against templateName in Awake. The matching position becomes
    /// colorIndex, which SetTemplate uses to index backgroundAssets, so both arrays must be in the
    /// same order.
    /// </summary>
    public string[] colorList;
    public static string templateName;
    public int colorIndex;
    /// <summary>
    /// Static colours shared by every instance. SetTemplateColor fills them and the grid, cover and
    /// line colouring below reads them.
    /// </summary>
    public static Color mainColor;
    public static Color fontColorActive;
    public static Color fontColorPassive;
    public static Color bgColor;
    private ColorPalette colorPalette;
    /// <summary>
    /// mainColor with zero alpha. Cover cells start in this colour and tween, or jump, to
    /// mainColor.
    /// </summary>
    public Color mainColorWithAlpha;
    public Color[] allColors;

    public Transform gridParent;
    /// <summary>
    /// Target scale for the buttons' pop-in tweens. It stays 1 unless ScreenCheck lowers it for a
    /// narrow screen.
    /// </summary>
    private float buttonScaleValue = 1;

    public Transform autoSolveButton;
    public Transform copyButton;
    public Transform mixButton;
    public Transform rewardAdButton;
    public Transform shopButton;
    public Transform shopButtonNoAds;
    public Transform heartCountWrapper;

    public Transform otherWordsButton;

    public Transform otherWordText;

    public Transform otherWordsPanel;
    public Transform otherWordsContentPanel;
    public Transform otherWordPrefab;

    public Image otherWordsMask;

    public List<string> otherWords;

    public Transform mountainPacks;

    #region MOUNTAIN COLORS
    //BLUE
    public Color[] blueMountainColors;

    //PURPLE
    public Color[] purpleMountainColors;

    //RED
    public Color[] redMountainColors;

    //ORANGE
    public Color[] orangeMountainColors;

    //GREEN
    public Color[] greenMountainColors;

    //YELLOW
    public Color[] yellowMountainColors;
    #endregion

    private bool firstTutorialIsActive = false;

    public GameObject guideHand;
    public GameObject originPivot;

    public Transform leftPosIphoneX;
    public Transform rightPosIphoneX;

    /// <summary>
    /// Set by GameFinish when the finished level lies past the last index of the word collection.
    /// </summary>
    public bool gameFinished = false;

    /// <summary>
    /// Cleared for one second after an auto-solve in daily mode, so a second tap in that window
    /// does nothing.
    /// </summary>
    private bool isAutoSolvePowerUpEnable = true;
    private bool isIphoneX;
    public static string currentInfo;
    /// <summary>
    /// Seconds since the copy button last shook. Update adds to it every frame, and only the
    /// copy-button shake resets it.
    /// </summary>
    private float buttonShakeTimer;
    public Transform tempPos;
    /// <summary>
    /// Index into colorPalette.colors, parsed from the second field of the chosen palette row.
    /// </summary>
    private int gridPaletteColor;
    private GameObject parallaxPack;
    /// <summary>
    /// The number shown on screen. AddGem tweens it toward targetGemCount, which is the real
    /// balance that gets saved and that purchases are checked against.
    /// </summary>
    public int gemCount;
    public int targetGemCount;
    public Text gemCountText;
    private bool otherWordsPanelIsActive;
    /// <summary>
    /// One-shot latch shared by OnApplicationQuit and ForceSave, so only the first of them saves.
    /// The save methods declare locals of the same name that hide this field.
    /// </summary>
    public bool saveFlag;
    /// <summary>
    /// Seconds the ad controller's interstitial timer must exceed. ShowInterstitialAd sets it
    /// before each check.
    /// </summary>
    private float interstitialTimerMax;
    /// <summary>
    /// Makes Back run its exit sequence only once per scene.
    /// </summary>
    private bool backFlag;
    public GameObject drawTutorialCanvas;
    /// <summary>
    /// Makes the draw tutorial canvas open and write its text only on the first StartDrawTutorial
    /// call; later calls only retrace the guide hand.
    /// </summary>
    private bool drawTutorial;
    public GameObject hintTutorialCanvas;
    public GameObject autoSolveTutorialCanvas;
    public GameObject dailyPuzzleTutorialCanvas;

    private void Awake()
    {
        // Runs first so buttonScaleValue and the side-button positions are set before any pop-in
        // tween reads them.
        ScreenCheck();

        //Select template based on level pack
        if (LevelSystem.instance)
        {
            Debug.Log("LevelSystem is active");
            // Six templates cycle by chapter. For example, packageIndex 8 gives 8 % 6 = 2, so
            // "Red". A negative index leaves a negative remainder and falls to the default,
            // "Blue".
            switch (LevelSystem.instance.levelData.packageIndex % 6)
            {
                case 0:
                    templateName = "Blue";
                    break;
                case 1:
                    templateName = "Purple";
                    break;
                case 2:
                    templateName = "Red";
                    break;
                case 3:
                    templateName = "Orange";
                    break;
                case 4:
                    templateName = "Green";
                    break;
                case 5:
                    templateName = "Yellow";
                    break;
                case 6:
                    templateName = "Blue";
                    break;
                case 7:
                    templateName = "Purple";
                    break;
                default:
                    templateName = "Blue";
                    break;
            }
        }
        else
        {
            templateName = "Blue";
        }

        //Template color selection based on package(chapter) index
        for (int i = 0; i < colorList.Length; i++)
        {
            if (templateName == colorList[i])
            {
                colorIndex = i;
                break;
            }
        }

        inputController = GetComponent<InputController>();
        wordGameGenerator = GetComponent<WordGameGenerator>();

        // SetTemplateColor assigns mainColor again from the palette when it runs.
        mainColor = allColors[UnityEngine.Random.Range(0, allColors.Length)];

        otherWords = new List<string>();
        solvedWordList = new List<string>();

        // Display and real balance start equal, so no count-up tween plays on load.
        gemCount = targetGemCount = PlayerPrefs.GetInt("GemCount");
        SetGemCount();

        // Ramadan and event rounds stop here, skipping the heart counter and the progression-start
        // analytics event.
        if (isRamadanModeActive || isEventModeActive)
        {
            return;
        }

        if (isDailyPuzzleModeActive)
        {
            // In daily mode the heart counter is shown in place of the start event.
            GetComponent<DailyPuzzleModeController>().heartCountWrapperPivot.SetActive(true);
            GetComponent<DailyPuzzleModeController>().UpdateHeartCountText();
        }
        else
        {
            // The level started is LastSubmittedLevel, the same number its completion reports.
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, PlayerPrefs.GetInt("LastSubmittedLevel") + ". bolume baslandi.");
        }

    }

    private void Start()
    {
        if (AdmostController.instance)
        {
            // The reward type is set before the video is requested, so the reward handler knows to
            // grant gems.
            rewardAdButton.GetComponent<Button>().onClick.AddListener(() =>
              {
                  AdmostController.instance.rewardType = AdmostController.RewardType.ExtraGem;
                  AdmostController.instance.ShowRewardedVideo();
              });
        }

        // Asks for notification setup once, after level 10. NotificationPermissionDelay sets
        // NotifFlag so the request does not repeat.
        if (PlayerPrefs.GetInt("LastSubmittedLevel") >= 10 && PlayerPrefs.GetInt("NotifFlag") == 0)
        {
            Invoke("NotificationPermissionDelay", 1.5f);
        }

        // The ad check polls every 2 s from 0.5 s until an ad is ready, then cancels itself. The
        // shake prompt starts at 10 s and repeats every 7 s.
        InvokeRepeating("RewardVideoButtonCheck", 0.5f, 2f);
        InvokeRepeating("ButtonShake", 10f, 7f);

        // Offers the advantage pack after 50 levels finished without it being shown, at most twice
        // in total. Showing it resets the level count and adds one to the counter.
        if ((PlayerPrefs.GetInt("SubmittedLevelCountWithoutAdvantagePack") >= 50) && ((PlayerPrefs.GetInt("AdvantagePackCounter") < 2)) && (StoreController.instance) && (StoreController.instance.isInitialized))
        {
            StoreController.instance.SetAdvantagePanelState(true);
            PlayerPrefs.SetInt("SubmittedLevelCountWithoutAdvantagePack", 0);
            PlayerPrefs.SetInt("AdvantagePackCounter", PlayerPrefs.GetInt("AdvantagePackCounter") + 1);
        }

    }

    public void Share()
    {
        // Localised lead text, the current fact in quotes, then a localised closing line and a
        // link.
        string shareText = Lean.Localization.LeanLocalization.GetTranslationText("Did you know?") + " '" + currentInfo + "' " + Lean.Localization.LeanLocalization.GetTranslationText("You can find many more by playing Word Universe!") + "  http://link.example/game";

        Debug.Log("Share > " + shareText);
        GetComponent<NativeTextShare>().ShareText(shareText);

        // Logs the shared fact as a custom analytics event.
        Fabric.Answers.Answers.LogCustom("Bilgi Paylaşıldı: " + currentInfo);
    }

    // Update is called once per frame
    void Update()
    {
        // The hardware back key takes the same path as the on-screen back button.
        if (Input.GetKeyDown(KeyCode.Escape))
        { Back(); }

        // Grows without bound. ButtonShake resets it only when it shakes the copy button.
        buttonShakeTimer += Time.deltaTime;
    }

    private void RewardVideoButtonCheck()
    {
        // The reward button stays non-interactable until an ad is ready. After that the button is
        // not disabled again here.
        if ((AdmostController.instance) && (AdmostController.instance.isReady(true)))
        {
            rewardAdButton.GetComponent<Button>().interactable = true;
            CancelInvoke("RewardVideoButtonCheck");
        }
    }

    private void ButtonShake()
    {
        // The hint button shakes only if it is usable, the player can pay 100 gems, at least 10 s
        // have passed since its last shake, and the level is running.
        if ((copyButton.GetComponent<Button>().interactable) && (buttonShakeTimer > 10f) && (gemCount >= 100) && (!isFinished))
        {
            // A relative 0.1-unit move looped 4 times with yoyo returns the button to where it
            // started.
            copyButton.DOMoveX(-0.1f, 0.1f).SetRelative().SetLoops(4, LoopType.Yoyo);
            buttonShakeTimer = 0f;
            return;
        }

        // With fewer than 100 gems, the reward-video button shakes instead. This shake does not
        // reset the timer, so it can repeat on every 7 s tick.
        if ((rewardAdButton.GetComponent<Button>().interactable) && (gemCount < 100) && (!isFinished))
        {
            rewardAdButton.DOMoveX(0.1f, 0.1f).SetRelative().SetLoops(4, LoopType.Yoyo);
            return;
        }

    }

    void ScreenCheck()
    {
        // Width over height in portrait. For example, a 1125×2436 screen gives 0.462.
        float ratio = (float)Screen.width / (float)Screen.height;

        if (ratio < 0.56f)
        {
            // Shrinks the buttons in proportion to the screen. For example, 0.462 × 1920 / 1080
            // gives a scale of 0.821.
            buttonScaleValue = ratio * 1920 / 1080;

            // The three left-side buttons snap to the marker's x position. The two right-side
            // buttons below use the negated x, which mirrors them about x = 0.
            autoSolveButton.transform.position = new Vector2(leftPosIphoneX.position.x, autoSolveButton.transform.position.y);
            mixButton.transform.position = new Vector2(leftPosIphoneX.position.x, mixButton.transform.position.y);
            copyButton.transform.position = new Vector2(leftPosIphoneX.position.x, copyButton.transform.position.y);
            rewardAdButton.transform.position = new Vector2(-leftPosIphoneX.position.x, rewardAdButton.transform.position.y);
            otherWordsButton.transform.position = new Vector2(-leftPosIphoneX.position.x, otherWordsButton.transform.position.y);
        }

    }


    private void NotificationPermissionDelay()
    {
        // Looks the object up by name, so nothing happens if no object named "S&M" exists in the
        // scene.
        if (GameObject.Find("S&M"))
        {
            // Setting the flag first keeps Start from scheduling this call again on later levels.
            PlayerPrefs.SetInt("NotifFlag", 1);
            GameObject.Find("S&M").transform.GetChild(0).GetComponent<MusicManager>().FirebaseStart();
            GameObject.Find("S&M").transform.GetChild(0).GetComponent<MusicManager>().StartNotif();
            GameObject.Find("S&M").transform.GetChild(0).GetComponent<NotificationExample>().StartNotif();
        }
    }

    public void SetTemplateColor()
    {
        // Reseeds Unity's global random generator from the system tick count, so the palette row
        // differs between runs.
        UnityEngine.Random.seed = System.Environment.TickCount;
        // The palette asset is loaded by template name from a Resources folder, so every name in
        // colorList needs a matching asset there.
        colorPalette = Resources.Load<ColorPalette>("Colors/" + templateName);
        // Each palette row is text of the form "isDark,gridIndex". For example, "1,3" picks a dark
        // template and palette colour 3. A row that is not in this form makes int.Parse throw.
        string randomColorRow = colorPalette.activeColors[UnityEngine.Random.Range(0, colorPalette.activeColors.Length)];
        int isDark = int.Parse(randomColorRow.Split(',')[0]);
        gridPaletteColor = int.Parse(randomColorRow.Split(',')[1]);
        // Dark templates are allowed only in normal mode. darkTemplate is never reset to false
        // here.
        if (isDark == 1 && !isDailyPuzzleModeActive && !isRamadanModeActive && !isEventModeActive)
            darkTemplate = true;
        if (darkTemplate)
        {
            fontColorActive = Color.white;
            fontColorPassive = Color.white;
            bgColor = Color.black;
        }
        else
        {
            fontColorActive = Color.white;
            fontColorPassive = Color.black;
            bgColor = Color.white;
        }
        // The grid colour comes from the same row, so the dark flag and the grid colour always
        // match.
        mainColor = colorPalette.colors[gridPaletteColor];

        SetTemplate();
    }

    public void SetTemplate()
    {
        // colorIndex must already be set by Awake.
        backgroundSprite.sprite = backgroundAssets[colorIndex];

        // Blue, Purple and Red colour the first mountain pack, and Orange, Green and Yellow colour
        // the second. Each pack's first four children are tinted from that template's colour
        // array, so every array needs at least four entries.
        switch (templateName)
        {
            case "Blue":
                parallaxPack = mountainPacks.transform.GetChild(0).gameObject;
                for (int i = 0; i < 4; i++)
                {
                    parallaxPack.transform.GetChild(i).GetComponent<SpriteRenderer>().color = blueMountainColors[i];
                }
                parallaxPack.gameObject.SetActive(true);
                break;

            case "Purple":
                parallaxPack = mountainPacks.transform.GetChild(0).gameObject;
                for (int i = 0; i < 4; i++)
                {
                    parallaxPack.transform.GetChild(i).GetComponent<SpriteRenderer>().color = purpleMountainColors[i];
                }
                parallaxPack.gameObject.SetActive(true);
                break;

            case "Red":
                parallaxPack = mountainPacks.transform.GetChild(0).gameObject;
                for (int i = 0; i < 4; i++)
                {
                    parallaxPack.transform.GetChild(i).GetComponent<SpriteRenderer>().color = redMountainColors[i];
                }
                parallaxPack.gameObject.SetActive(true);
                break;

            case "Orange":
                parallaxPack = mountainPacks.transform.GetChild(1).gameObject;
                for (int i = 0; i < 4; i++)
                {
                    parallaxPack.transform.GetChild(i).GetComponent<SpriteRenderer>().color = orangeMountainColors[i];
                }
                parallaxPack.gameObject.SetActive(true);
                break;

            case "Green":
                parallaxPack = mountainPacks.transform.GetChild(1).gameObject;
                for (int i = 0; i < 4; i++)
                {
                    parallaxPack.transform.GetChild(i).GetComponent<SpriteRenderer>().color = greenMountainColors[i];
                }
                parallaxPack.gameObject.SetActive(true);
                break;

            case "Yellow":
                parallaxPack = mountainPacks.transform.GetChild(1).gameObject;
                for (int i = 0; i < 4; i++)
                {
                    parallaxPack.transform.GetChild(i).GetComponent<SpriteRenderer>().color = yellowMountainColors[i];
                }
                parallaxPack.gameObject.SetActive(true);
                break;

            default:
                break;
        }
    }

    public void SetColors()
    {
        // Must run after the grid and the letter tiles exist, because it colours their children
        // directly.
        Debug.Log("SetColors");
        //Grid
        if (darkTemplate)
        {
            // bgColor is a static struct, so this alpha change persists. Later steps here and in
            // GridFadeAnimation overwrite the alpha before using it again.
            bgColor.a = 0;
            for (int i = 0; i < gridParent.childCount; i++)
            {
                // Only children that carry a CellObject are recoloured. Other grid children keep
                // their colours.
                if (gridParent.GetChild(i).GetComponent<CellObject>())
                {
                    gridParent.GetChild(i).GetComponent<Image>().color = bgColor; //Bar & Cell
                    gridParent.GetChild(i).GetChild(0).GetComponent<Text>().color = fontColorActive;
                }

            }
        }

        //Background Image
        bgColor.a = 0.7f;
        // The circle behind the letter tiles gets the background colour at 70% opacity.
        GameObject.Find("CircleBG").GetComponent<SpriteRenderer>().color = bgColor; //Bar & Cell

        //Input Text Background
        inputController.textBG.color = mainColor;

        //Origin
        Transform origin = wordGameGenerator.origin;
        // Every letter tile uses the main colour with the passive font colour on top.
        for (int i = 0; i < origin.childCount; i++)
        {
            origin.GetChild(i).GetChild(0).GetComponent<Text>().color = fontColorPassive;
            origin.GetChild(i).GetComponent<Image>().color = mainColor;
        }

        //Draw Line
        inputController.lineRenderer.startColor = mainColor;
        // Both line renderers use the main colour end to end.
        inputController.lineRenderer.endColor = mainColor;

        inputController.lineRendererMouse.startColor = mainColor;
        inputController.lineRendererMouse.endColor = mainColor;

        // Cover cells made by TextTweenAnimation and PlaceWordBlock start from this transparent
        // colour.
        mainColorWithAlpha = new Color(mainColor.r, mainColor.g, mainColor.b, 0);

        // On this layout the heart counter moves to tempPos, and it and the shop button settle at
        // 0.7 scale instead of 1.
        if (isIphoneX)
        {
            heartCountWrapper.transform.position = tempPos.position;
            shopButton.transform.DOScale(0.7f, .5f).SetDelay(1f).SetEase(Ease.OutBack);
            heartCountWrapper.transform.DOScale(0.7f, .5f).SetDelay(1f).SetEase(Ease.OutBack);

            if (isRamadanModeActive || isEventModeActive)
            {
                GetComponent<CrosswordsAlgorithm>().ramadanTitleText.DOKill();
                GetComponent<CrosswordsAlgorithm>().ramadanTitleText.transform.DOScale(Vector3.one * 0.8f, .5f).SetDelay(1f);
                GetComponent<CrosswordsAlgorithm>().ramadanTitleText.GetComponent<RectTransform>().DOAnchorPosY(-22f, .5f);
            }
        }
        else
        {
            shopButton.transform.DOScale(1f, .5f).SetDelay(1f).SetEase(Ease.OutBack);
            heartCountWrapper.transform.DOScale(1f, .5f).SetDelay(1f).SetEase(Ease.OutBack);
        }

        // Ramadan and event rounds show all five side buttons at once and return before any
        // tutorial logic.
        if (isRamadanModeActive || isEventModeActive)
        {
            GameObject.Find("InputCanvas").GetComponent<Canvas>().sortingOrder = 4;
            autoSolveButton.transform.DOScale(buttonScaleValue, .5f).SetDelay(1f).SetEase(Ease.OutBack);
            mixButton.transform.DOScale(buttonScaleValue, .5f).SetDelay(1f).SetEase(Ease.OutBack);
            copyButton.transform.DOScale(buttonScaleValue, .5f).SetDelay(1f).SetEase(Ease.OutBack);
            rewardAdButton.transform.DOScale(buttonScaleValue, .5f).SetDelay(1f).SetEase(Ease.OutBack);
            otherWordsButton.transform.DOScale(buttonScaleValue, .5f).SetDelay(1f).SetEase(Ease.OutBack);
            return;
        }

        if (isDailyPuzzleModeActive)
        {
            // The heart is attached to a word before the buttons appear. The daily tutorial's hand
            // later traces that word.
            GetComponent<DailyPuzzleModeController>().SetHeartToRandomWord();

            autoSolveButton.transform.DOScale(buttonScaleValue, .5f).SetDelay(1f).SetEase(Ease.OutBack);
            mixButton.transform.DOScale(buttonScaleValue, .5f).SetDelay(1f).SetEase(Ease.OutBack);
            copyButton.transform.DOScale(buttonScaleValue, .5f).SetDelay(1f).SetEase(Ease.OutBack);
            rewardAdButton.transform.DOScale(buttonScaleValue, .5f).SetDelay(1f).SetEase(Ease.OutBack);
            otherWordsButton.transform.DOScale(buttonScaleValue, .5f).SetDelay(1f).SetEase(Ease.OutBack);

            GameObject.Find("InputCanvas").GetComponent<Canvas>().sortingOrder = 4;
            // The daily tutorial runs until TutorialDailyPuzzle is saved, which happens 3 s after
            // it opens.
            if (PlayerPrefs.GetInt("TutorialDailyPuzzle") == 0)
            {
                StartDailyPuzzleTutorial(true);
            }

            return;
        }


        // Normal mode runs one tutorial per level: drawing on level 0, hint on level 1 and
        // auto-solve on level 2. Each runs only while its PlayerPrefs flag is still 0.
        if (PlayerPrefs.GetInt("TutorialStateDraw", 0) == 0 && GetComponent<CrosswordsAlgorithm>().levelIndex == 0)
        {
            Invoke("StartDrawTutorial", 1f);
        }
        else if (PlayerPrefs.GetInt("TutorialStateHint", 0) == 0 && GetComponent<CrosswordsAlgorithm>().levelIndex == 1)
        {
            // Input stays off during the hint tutorial, so the hint button is the only action.
            // CheckTutorials turns input back on.
            inputController.enabled = false;
            // The copy button's first three children stay hidden until CheckTutorials shows them
            // again.
            copyButton.transform.GetChild(0).gameObject.SetActive(false);
            copyButton.transform.GetChild(1).gameObject.SetActive(false);
            copyButton.transform.GetChild(2).gameObject.SetActive(false);
            // Only the copy button pops in, and the tutorial text starts once that tween
            // completes.
            copyButton.transform.DOScale(buttonScaleValue, .5f).SetDelay(1f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    StartHintTutorial(true);
                });
        }
        else if (PlayerPrefs.GetInt("TutorialStateAutoSolve", 0) == 0 && GetComponent<CrosswordsAlgorithm>().levelIndex == 2)
        {
            // Same pattern as the hint tutorial, with the auto-solve button.
            inputController.enabled = false;
            autoSolveButton.transform.GetChild(0).gameObject.SetActive(false);
            autoSolveButton.transform.GetChild(1).gameObject.SetActive(false);
            autoSolveButton.transform.GetChild(2).gameObject.SetActive(false);
            autoSolveButton.transform.DOScale(buttonScaleValue, .5f).SetDelay(1f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    StartAutoSolveTutorial(true);
                });

        }
        else
        {
            // Without a tutorial, the input canvas is drawn at sorting order 4 and all five side
            // buttons pop in together.
            GameObject.Find("InputCanvas").GetComponent<Canvas>().sortingOrder = 4;

            autoSolveButton.transform.DOScale(buttonScaleValue, .5f).SetDelay(1f).SetEase(Ease.OutBack);
            mixButton.transform.DOScale(buttonScaleValue, .5f).SetDelay(1f).SetEase(Ease.OutBack);
            copyButton.transform.DOScale(buttonScaleValue, .5f).SetDelay(1f).SetEase(Ease.OutBack);
            rewardAdButton.transform.DOScale(buttonScaleValue, .5f).SetDelay(1f).SetEase(Ease.OutBack);
            otherWordsButton.transform.DOScale(buttonScaleValue, .5f).SetDelay(1f).SetEase(Ease.OutBack);

        }

    }

    #region Copy

    public void SetAllCharacters()
    {
        // Both lists are replaced, not cleared, so a call starts from an empty state.
        copyCharacters = new List<CellObject>();

        cellObjects = new List<CellObject>();

        for (int i = 0; i < wordBlocks.Count; i++)
        {
            for (int j = 0; j < wordBlocks[i].cellList.Count; j++)
            {
                // Crossing words share cells, so each cell is added once, in the order it is first
                // met.
                if (!cellObjects.Contains(wordBlocks[i].cellList[j].GetComponent<CellObject>()))
                {
                    cellObjects.Add(wordBlocks[i].cellList[j].GetComponent<CellObject>());
                }
            }
        }

        for (int i = 0; i < cellObjects.Count; i++)
        {
            // Starts with every unfilled cell. FillCopyList later also drops completed and heart
            // cells.
            if (!cellObjects[i].isFilled)
            {
                copyCharacters.Add(cellObjects[i]);
            }
        }

        // Saved progress is applied only after cellObjects exists, because the saved hint flags
        // are read by cell index.
        GetLevelData();
    }

    public void FillCopyList()
    {
        // Rebuilt from scratch on each hint, so the list reflects fills made since the last call.
        copyCharacters.Clear();
        for (int i = 0; i < cellObjects.Count; i++)
        {
            // Excludes cells already revealed by a hint, cells of completed words, and the cell
            // carrying the daily heart, so a hint never uncovers the heart.
            if (!cellObjects[i].isFilled && (!cellObjects[i].fullFilled) && (!cellObjects[i].isHeartAttached))
            {
                copyCharacters.Add(cellObjects[i]);
            }
        }
    }

    #endregion

    /// <summary>
    /// Today as the daily keys hold it: the year and the day of the year, e.g. 2026352.
    /// </summary>
    public static int DayIndex()
    {
        // Uses local time. DayOfYear is at most 366, so year × 1000 + day never runs into the next
        // year. For example, the last day of a leap year gives year × 1000 + 366.
        DateTime today = DateTime.Now;
        return today.Year * 1000 + today.DayOfYear;
    }

    public void SetGemCount()
    {
        // Shows the display value, not the real balance.
        gemCountText.text = gemCount.ToString();
    }

    public void AddGem(int value, float extraDelay = 0f)
    {
        // The real balance changes and is saved at once. Only the on-screen number animates.
        targetGemCount += value;
        // Counts the display from its current value to the new target over 0.5 s plus extraDelay,
        // refreshing the text on every step. For example, at 250 gems, AddGem(-100) saves 150 and
        // the display counts down to 150 over half a second.
        DOTween.To(() => gemCount, x => { gemCount = x; }, targetGemCount, 0.5f + extraDelay)
            .OnUpdate(() =>
            {
                SetGemCount();
            });
        PlayerPrefs.SetInt("GemCount", targetGemCount);
    }

    public void RefreshGemCount()
    {
        // Drops the display animation's start point and snaps both counters to the saved balance.
        gemCount = targetGemCount = PlayerPrefs.GetInt("GemCount");
        SetGemCount();
    }

    #region Other Words
    public void SetExtraWordsTutorialPanelState(bool _isActive)
    {
        if (_isActive)
        {
            // DOKill stops any tween still running on the panel, so a quick open after a close
            // does not fight it.
            extraWordsTutorialPanel.DOKill();
            // Opens to the no-ads panel's y scale, which serves as the full width. The open waits
            // 0.2 s.
            extraWordsTutorialPanel.transform.DOScaleX(noAdsPanel.transform.localScale.y, .2f).SetDelay(.2f);
            // The mask blocks taps behind the panel while it is open and is faded to 30%.
            noAdsPanelMask.raycastTarget = true;
            noAdsPanelMask.DOKill();
            noAdsPanelMask.DOFade(0.3f, .2f).SetDelay(.2f);
        }
        else
        {
            extraWordsTutorialPanel.DOKill();
            extraWordsTutorialPanel.transform.DOScaleX(0, .2f);
            noAdsPanelMask.raycastTarget = false;
            noAdsPanelMask.DOKill();
            noAdsPanelMask.DOFade(0, .2f);
        }
    }

    public void SetGameFinishPanelState(bool _isActive)
    {
        if (_isActive)
        {
            gameFinishPanel.transform.DOKill();
            // Only an open branch exists here. The panel opens to the no-ads panel's y scale and
            // its effect child is turned on.
            gameFinishPanel.transform.DOScaleX(noAdsPanel.transform.localScale.y, .2f);
            gameFinishPanel.Find("Effect").gameObject.SetActive(true);
            noAdsPanelMask.raycastTarget = true;
            noAdsPanelMask.DOKill();
            noAdsPanelMask.DOFade(0.7f, .2f);
        }
    }

    public void SetNoAdsPanelState(bool _isActive)
    {
        if (_isActive)
        {
            noAdsPanel.transform.DOKill();
            // The panel's own y scale is the target width, so the open state restores a square
            // scale.
            noAdsPanel.transform.DOScaleX(noAdsPanel.transform.localScale.y, .2f);
            noAdsPanelMask.raycastTarget = true;
            noAdsPanelMask.DOKill();
            noAdsPanelMask.DOFade(0.7f, .2f);
        }
        else
        {
            noAdsPanel.transform.DOKill();
            noAdsPanel.transform.DOScaleX(0, .2f);
            noAdsPanelMask.raycastTarget = false;
            noAdsPanelMask.DOKill();
            noAdsPanelMask.DOFade(0f, .2f);
        }
    }

    public void ShowStore()
    {
        StoreController.instance.Show();

    }

    public void SetOtherWordsPanelState(bool _isActive)
    {
        if (_isActive)
        {
            // Calling with true while the panel is open closes it, so one button both opens and
            // closes it.
            if (otherWordsPanelIsActive)
                SetOtherWordsPanelState(false);
            else
            {
                otherWordsPanel.DOKill();
                // Opens vertically to the panel's x scale.
                otherWordsPanel.transform.DOScaleY(otherWordsPanel.transform.localScale.x, .2f);
                otherWordsMask.raycastTarget = true;
                otherWordsMask.DOKill();
                otherWordsMask.DOFade(0.3f, .2f);
                otherWordsPanelIsActive = true;
            }
        }
        else
        {
            otherWordsPanel.DOKill();
            otherWordsPanel.transform.DOScaleY(0, .2f);
            otherWordsMask.raycastTarget = false;
            otherWordsMask.DOKill();
            otherWordsMask.DOFade(0, .2f);
            otherWordsPanelIsActive = false;
        }
    }

    public void AddOtherWord(string _otherWord, bool withEffect = true)
    {
        // With withEffect false, the word is only recorded. ParseOtherWords uses this when
        // restoring a save, so restored words show no animation and do not trigger the tutorial.
        if(withEffect)
        {
            // The extra-words explanation appears once, on the first extra word found after level
            // index 2.
            if (PlayerPrefs.GetInt("ExtraWordsTutorial") == 0 && GetComponent<CrosswordsAlgorithm>().levelIndex > 2)
            {
                SetExtraWordsTutorialPanelState(true);
               PlayerPrefs.SetInt("ExtraWordsTutorial", 1);
            }

            // Restarts the flying-text effect. The word appears over the letter tiles, fades in,
            // moves to the extra-words button while shrinking to zero over 1 s, then fades out.
            otherWordText.transform.DOKill();
            otherWordText.transform.position = wordGameGenerator.origin.position;
            otherWordText.transform.localScale = Vector2.one;
            otherWordText.GetComponent<Text>().text = _otherWord;
            otherWordText.GetComponent<Text>().DOFade(1f, .2f);
            otherWordText.transform.DOMove(otherWordsButton.position, 1f).SetDelay(0.2f).OnComplete(() =>
            {
                otherWordText.GetComponent<Text>().DOFade(0f, .1f);
            });
            otherWordText.transform.DOScale(Vector2.zero, 1f).SetEase(Ease.Linear);
        }
       

        // Every word also gets an entry in the scrollable list. Duplicates are not checked here,
        // and CheckWord filters them before calling.
        otherWords.Add(_otherWord);
        GameObject tempOtherWord = Instantiate(otherWordPrefab.gameObject, otherWordsContentPanel);
        tempOtherWord.transform.GetChild(0).GetComponent<Text>().text = _otherWord;
        // The counter badge pops in the first time its scale is still zero. After that only its
        // number changes.
        if (otherWordsButton.Find("Counter").localScale == Vector3.zero)
        {
            otherWordsButton.Find("Counter").DOScale(Vector2.one, .5f).SetEase(Ease.OutBack);
        }
        otherWordsButton.Find("Counter/Count").GetComponent<Text>().text = string.Empty + otherWords.Count;
    }

    #endregion


    public void Copy()
    {
        // Candidates are refreshed first, so the count below reflects the current grid.
        FillCopyList();

        if (copyCharacters.Count > 0)
        {
            // A hint costs 100 gems, except for the free hint used in the level-1 hint tutorial
            // of the normal mode. The check reads targetGemCount so that spends still being
            // tweened are counted.
            bool isTutorialHint = !isDailyPuzzleModeActive && !isRamadanModeActive && !isEventModeActive && PlayerPrefs.GetInt("TutorialStateHint", 0) == 0 && GetComponent<CrosswordsAlgorithm>().levelIndex == 1;
            // For example, with 140 gems the hint is paid and the balance drops to 40. With 90
            // gems, outside the tutorial, the store opens.
            if (targetGemCount >= 100 || isTutorialHint)
            {
                if (isTutorialHint)
                {
                    StartHintTutorial(false);
                    CheckTutorials();
                }
                else
                    AddGem(-100);

                // The upper bound of Random.Range for integers is exclusive, so any candidate
                // index can be picked.
                CellObject tempChar = copyCharacters[UnityEngine.Random.Range(0, copyCharacters.Count)];
                tempChar.Fill(1f);
                // Moving the cell to the end of its parent's children draws it on top of its
                // neighbours while the letter flies in.
                tempChar.transform.SetSiblingIndex(tempChar.transform.parent.childCount - 1);

                Vector3[] tempPath = new Vector3[3];
                tempPath[0] = copyButton.transform.position;
                tempPath[2] = tempChar.transform.position;
                // The middle path point sits 2 units above the button, so the Catmull-Rom path
                // arcs up before dropping onto the cell.
                tempPath[1] = copyButton.transform.position + Vector3.up * 2f;

                Transform coverWord = tempChar.transform.GetChild(0);
                coverWord.transform.position = copyButton.transform.position;
                coverWord.DOPath(tempPath, .6f, PathType.CatmullRom).SetDelay(0.2f).SetEase(Ease.Linear);

                // The list is not rebuilt after the fill, so a count of 1 means this hint used the
                // last candidate and the button can be disabled.
                if (copyCharacters.Count == 1)
                {
                    // The button is found by the object name "Copy", so that name must not change
                    // in the scene.
                    GameObject.Find("Copy").GetComponent<Button>().interactable = false;
                }

                Fabric.Answers.Answers.LogCustom("İpucu kullanıldı.");
            }
            else
            {
                StoreController.instance.Show();
            }

        }
        else
        {
            // With nothing left to reveal, the button is disabled and no gems are spent.
            GameObject.Find("Copy").GetComponent<Button>().interactable = false;

            Debug.Log("Kopya verilemiyor...");
        }

    }

    private bool WordBlockIsDone(WordBlock currentWordBlock)
    {
        // True only when every cell is fullFilled, that is, part of a completed word. A block with
        // no cells counts as done.
        bool done = true;
        Debug.Log(currentWordBlock.cellList.Count);
        for (int j = 0; j < currentWordBlock.cellList.Count; j++)
        {
            if (!currentWordBlock.cellList[j].GetComponent<CellObject>().fullFilled)
            {
                done = false;
                break;
            }
            Debug.Log(currentWordBlock.cellList[j].name);
        }

        if (done)
        {
            // Marking isDone here is a side effect that CheckWord relies on: a block completed
            // only through crossing words is caught here and handled as already found.
            currentWordBlock.isDone = true;
        }
        return done;
    }

    public bool CheckWord(string targetWord, List<Transform> wordTargetPositions)
    {
        WordBlock currentWordBlock = new WordBlock();
        bool blockDone = false;
        bool isNotBlock = true;

        for (int i = 0; i < wordBlocks.Count; i++)
        {
            // Only exact, case-sensitive matches of the block's word count.
            if (wordBlocks[i].currentWord == targetWord)
            {
                isNotBlock = false;
                // A match that is not yet done and whose cells are not all completed is solved
                // now. Hinted cells are isFilled but not fullFilled, so a partly hinted word still
                // counts.
                if (!wordBlocks[i].isDone && (!WordBlockIsDone(wordBlocks[i])))
                {
                    currentWordBlock = wordBlocks[i];
                    // The animation runs before the flags below are set, because it reads each
                    // cell's isFilled and fullFilled to decide between fading a hinted letter and
                    // adding a cover.
                    TextTweenAnimation(currentWordBlock.cellList, wordTargetPositions, wordBlocks[i]);
                    for (int j = 0; j < currentWordBlock.cellList.Count; j++)
                    {
                        currentWordBlock.cellList[j].GetComponent<CellObject>().isFilled = true;
                        currentWordBlock.cellList[j].GetComponent<CellObject>().fullFilled = true;
                    }
                    currentWordBlock.isDone = true;

                    blockDone = true;

                    // Solving a word advances or ends the current tutorial.
                    CheckTutorials();

                    if (!solvedWordList.Contains(currentWordBlock.currentWord))
                        solvedWordList.Add(currentWordBlock.currentWord);


                    //Daily puzzle mode and
                    if (isDailyPuzzleModeActive)
                    {
                        // Daily mode: if the solved word holds the heart, the flag is cleared, a
                        // heart is added, and the heart moves to another word.
                        bool heartWordFound = false;

                        for (int z = 0; z < currentWordBlock.cellList.Count; z++)
                        {
                            if (currentWordBlock.cellList[z].GetComponent<CellObject>().isHeartAttached)
                            {
                                currentWordBlock.cellList[z].GetComponent<CellObject>().isHeartAttached = false;
                                heartWordFound = true;
                                break;
                            }
                        }

                        if (heartWordFound)
                        {
                            GameObject selectedHeart = null;
                            for (int z = 0; z < currentWordBlock.cellList.Count; z++)
                            {
                                // The heart object is the second child of its cell. If several
                                // cells have two children, the last one found is used.
                                if (currentWordBlock.cellList[z].transform.childCount == 2)
                                {
                                    selectedHeart = currentWordBlock.cellList[z].transform.GetChild(1).gameObject; //Heart
                                }
                            }

                            // The saved heart position is deleted, so SetHeartToRandomWord can
                            // choose and save a new one.
                            PlayerPrefs.DeleteKey("HeartIndex");
                            GetComponent<DailyPuzzleModeController>().AddHeart(1);
                            GetComponent<DailyPuzzleModeController>().UpdateHeartCountText();
                            if (selectedHeart)
                            {
                                GetComponent<DailyPuzzleModeController>().AnimateHeartIncrease(selectedHeart);
                            }
                            else
                            {
                                // If no heart object is found, the heart is still counted and only
                                // the animation is skipped. The case is reported as a custom crash
                                // event.
                                Crashlytics.RecordCustomException("Kalp bulunamadı ", "AnimateHeartIncrease", string.Empty);
                            }

                            GetComponent<DailyPuzzleModeController>().SetHeartToRandomWord();
                        }
                    }
                    //Daily puzzle mode and

                    CheckAllWords();
                    if (SoundManager.instance)
                        SoundManager.instance.PlayNormalSound((int)AudioClips.LevelComplete);

                    // Only one block is solved per call, even if two blocks share the word.
                    break;
                }
                else
                {
                    // An already found word flashes each of its cover cells to white and back over
                    // 0.6 s, and the error sound plays once per matching block.
                    for (int j = 0; j < wordBlocks[i].cellList.Count; j++)
                    {
                        Color tempColor = wordBlocks[i].cellList[j].GetComponent<CellObject>().innerObject.GetComponent<Image>().color;

                        Sequence word = DOTween.Sequence();

                        word.Append(wordBlocks[i].cellList[j].GetComponent<CellObject>().innerObject.GetComponent<Image>().DOColor(Color.white, 0.3f));
                        word.Append(wordBlocks[i].cellList[j].GetComponent<CellObject>().innerObject.GetComponent<Image>().DOColor(tempColor, 0.3f));

                        word.Play();
                    }
                    if (SoundManager.instance)
                        SoundManager.instance.PlayNormalSound((int)AudioClips.Bam);
                }
            }
        }

        // Played once, when no block holds the word.
        if (isNotBlock && SoundManager.instance)
            SoundManager.instance.PlayNormalSound((int)AudioClips.Bam);

        //Other words stuff
        bool isValid = false;

        // Extra words must have at least three letters and must not be a grid word.
        if (isNotBlock && targetWord.Length > 2)
        {
            if (!otherWords.Contains(targetWord))
            {
                // Lower-cases the word with the culture whose code is saved under CultureInfoCode,
                // so letters such as the Turkish dotted and dotless i map correctly before the
                // dictionary lookup.
                if (DictionaryController.instance.CheckWord(targetWord.ToLower(new CultureInfo(PlayerPrefs.GetString("CultureInfoCode")))))
                {
                    Debug.Log("Valid: " + targetWord);
                    AddOtherWord(targetWord);
                    isValid = true;
                    if (SoundManager.instance)
                        SoundManager.instance.PlayNormalSound((int)AudioClips.Click2);
                }
                else
                {
                    Debug.Log("Not Exist?");
                }

            }
            else
            {
                // A repeated extra word still counts as valid but is not added or animated again.
                isValid = true;

                Debug.Log("Exist");
            }
        }


        // After a solve, blocks completed through crossings are checked too. The result is true
        // for a solved block or a valid extra word, and false otherwise. For example, it is false
        // for a grid word already found, an unknown word or a two-letter word.
        if (blockDone)
        {
            CheckAllWordsAndCells();
            return true;
        }
        else
        {
            return isValid;
        }
    }

    public void TextTweenAnimation(List<GameObject> finalObjects, List<Transform> startObjects, WordBlock currentWordBlock)
    {
        // Counts only the cells that get a new cover, so the fly-in stagger has no gaps for cells
        // already covered.
        int thisIndex = 0;
        // Delay before the bounce: 0.6 s plus 0.06 s per new cover. For example, 4 new covers give
        // 0.84 s.
        float tempDelayTime = 0.6f;
        // finalObjects and startObjects are paired by index, so the traced tiles must be in the
        // word's letter order and at least as many as the cells.
        for (int i = 0; i < finalObjects.Count; i++)
        {
            if (finalObjects[i].GetComponent<CellObject>().isFilled)
            {
                // A letter placed by a hint fades out, because the cover below replaces it.
                finalObjects[i].GetComponent<CellObject>().FadeOut();
            }

            float tempSpeed = 0.5f;
            // Cells already completed by a crossing word keep their existing cover and get no new
            // one.
            if (!finalObjects[i].GetComponent<CellObject>().fullFilled)
            {
                // Covers come from the object pool and are recorded on the block.
                GameObject tempCoverWord = ObjectPool.instance.GetCoverCellObject();
                currentWordBlock.coverList.Add(tempCoverWord);
                tempCoverWord.transform.GetComponent<Image>().color = mainColorWithAlpha;
                tempCoverWord.transform.GetChild(0).GetComponent<Text>().color = fontColorActive;
                tempCoverWord.transform.position = startObjects[i].transform.position;
                tempCoverWord.transform.GetChild(0).GetComponent<Text>().text = startObjects[i].transform.GetChild(0).GetComponent<Text>().text;
                tempCoverWord.transform.DOMove(finalObjects[i].transform.position, tempSpeed).SetDelay(0.06f * thisIndex).SetEase(Ease.Linear);
                // The cover is reparented into the grid, so it moves and fades with the grid.
                tempCoverWord.transform.SetParent(finalObjects[i].transform.parent);

                // Covers end at 2.2 times the cell's local scale and tween from transparent to the
                // main colour.
                tempCoverWord.transform.DOScale(finalObjects[i].transform.localScale * 2.2f, tempSpeed).SetDelay(0.06f * thisIndex);
                tempCoverWord.GetComponent<Image>().DOColor(mainColor, tempSpeed);
                thisIndex++;

                // innerObject now points at the cover. CheckWord's already-found flash and
                // WordTweenAnimation both act on it.
                finalObjects[i].GetComponent<CellObject>().innerObject = tempCoverWord.transform;


                tempDelayTime += 0.06f;
            }

            // The bounce is started once, on the last cell, after all covers have their delays.
            if (i == finalObjects.Count - 1)
            {
                StartCoroutine(WordTweenAnimation(currentWordBlock, tempDelayTime));
            }
        }
    }

    IEnumerator WordTweenAnimation(WordBlock currentWordblock, float delay)
    {
        // Waits until the fly-in delays have passed before bouncing.
        yield return new WaitForSeconds(delay);
        for (int i = 0; i < currentWordblock.cellList.Count; i++)
        {
            Transform el = currentWordblock.cellList[i].GetComponent<CellObject>().innerObject;
            // Elements still tweening are skipped, so a cover still moving does not get a second
            // scale tween on top.
            if (!DOTween.IsTweening(el))
            {

                // A relative scale of +0.2 looped twice with yoyo grows and shrinks back to the
                // start. Each cell starts 0.1 s after the previous one.
                el.DOScale(Vector2.one * 0.2f, 0.2f).SetLoops(2, LoopType.Yoyo).SetDelay(0.1f * i).SetRelative();
            }
        }
    }

    public void CheckAllWordsAndCells()
    {
        // Catches blocks finished indirectly. For example, a three-letter word whose three cells
        // all lie in words already solved becomes done without being traced.
        for (int i = 0; i < wordBlocks.Count; i++)
        {
            if (!wordBlocks[i].isDone)
            {
                bool isDone = true;
                for (int j = 0; j < wordBlocks[i].cellList.Count; j++)
                {
                    if (!wordBlocks[i].cellList[j].GetComponent<CellObject>().fullFilled)
                    {
                        isDone = false;
                    }
                }
                wordBlocks[i].isDone = isDone;
            }
        }
        // Always ends in CheckAllWords, so indirect completions can also finish the level.
        CheckAllWords();
    }

    private void CheckAllWords()
    {
        // With an empty wordBlocks list the count is zero and GameFinish runs at once.
        int unfinishedWordBlockCount = 0;
        for (int i = 0; i < wordBlocks.Count; i++)
        {
            if (!wordBlocks[i].isDone)
            {
                unfinishedWordBlockCount++;
            }
        }

        if (unfinishedWordBlockCount == 0)
        {
            GameFinish();
        }
    }

    void GameFinish()
    {
        // CheckWord and CheckAllWordsAndCells can both reach this in one solve. The latch makes
        // the second call do nothing.
        if (!isFinished)
        {
            isFinished = true;

            if (isRamadanModeActive)
            {
                ramadanLevelFinishController.Init();
                PlayerPrefs.SetInt("RamadanPuzzleIndex", (PlayerPrefs.GetInt("RamadanPuzzleIndex") + 1)); //This line moved from onClick of nextlevel button

                // Inputs are closed in each mode branch before its finish coroutine starts.
                inputController.GameFinishForInputs();
                StartCoroutine(RamadanLevelFinishWithDelay());
            }
            else if(isEventModeActive)
            {
                ramadanLevelFinishController.Init();
                PlayerPrefs.SetInt("EventPuzzleIndex", (PlayerPrefs.GetInt("EventPuzzleIndex") + 1)); //This line moved from onClick of nextlevel button

                inputController.GameFinishForInputs();
                StartCoroutine(RamadanLevelFinishWithDelay());
            }
            else if (isDailyPuzzleModeActive)
            {
                // The daily heart state is cleared together with the level save.
                PlayerPrefs.DeleteKey("HeartIndex");
                PlayerPrefs.DeleteKey("HeartCount");
                // The daily save is deleted at finish, so reopening the same daily puzzle starts
                // fresh. DailyPuzzleDayIndex records the year and the day of the year, e.g.
                // 2026352.
                RemoveLevelData();

                int day = DayIndex();
                PlayerPrefs.SetInt("DailyPuzzleDayIndex", day);

                inputController.GameFinishForInputs();
                // The heart total is read now and passed to the coroutine, which shows it at the
                // end.
                int tempHeartCount = GetComponent<DailyPuzzleModeController>().totalCountOfHeartCollected;
                StartCoroutine(DailyPuzzleFinishWithDelay(tempHeartCount));
            }
            else
            {
                // Counts this level toward the advantage-pack offer only while that panel is not
                // showing.
                if ((StoreController.instance) && !StoreController.instance.advantagePackage.activeSelf)
                {
                    PlayerPrefs.SetInt("SubmittedLevelCountWithoutAdvantagePack", PlayerPrefs.GetInt("SubmittedLevelCountWithoutAdvantagePack") + 1);
                }
                levelFinishController.Init();
                inputController.GameFinishForInputs();
                // Deletes the normal-mode save so the next level starts clean.
                RemoveLevelData();
                Debug.Log("GAME FINISHED!");

                int levelIndex = GetComponent<CrosswordsAlgorithm>().levelIndex;
                // Advances progress only on a new level. For example, with 12 saved, finishing
                // level index 12 writes 13, while replaying index 5 leaves 12.
                if (levelIndex + 1 > PlayerPrefs.GetInt("LastSubmittedLevel"))
                {
                    // Past the collection's last index, the whole game is marked finished. For
                    // example, with 500 entries (indices 0 to 499), finishing index 499 gives 500
                    // > 499.
                    if (levelIndex + 1 > WordGameCollection.instance.wordListData.wordListObjects.Count - 1)
                    {
                        PlayerPrefs.SetInt("LastSubmittedLevel", levelIndex + 1); //This line moved from onClick of nextlevel button
                        Debug.Log("GameFinish");
                        Fabric.Answers.Answers.LogCustom("Oyun Tamamlandı Seviye :" +(levelIndex+1));

                        gameFinished = true;
                    }
                    else
                    {
                        PlayerPrefs.SetInt("LastSubmittedLevel", levelIndex + 1); //This line moved from onClick of nextlevel button
                    }
                }

                if (LevelSystem.instance)
                {
                    // LevelSystem re-reads its data after LastSubmittedLevel has changed.
                    LevelSystem.instance.RefreshLevelData();
                }



                if (UserParser.instance)
                {
                    // The player's data is pushed after local progress is updated.
                    UserParser.instance.PushUserData(true);
                }

                // The finish animation and the next-level transition run as a timed coroutine.
                StartCoroutine(LevelFinishWithDelay());
            }
        }
    }
    #region Save Methods
    void OnApplicationQuit()
    {
        // Quitting saves only if ForceSave has not already saved this scene.
        if (!saveFlag)
        {
            saveFlag = true;
            SaveLevelData();
        }
    }

    public void ForceSave()
    {
        // Shares the latch with OnApplicationQuit, so Back followed by a quit saves once.
        Debug.Log("ONDESTROY");
        if (!saveFlag)
        {
            saveFlag = true;
            SaveLevelData();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Every pause saves, without the latch, because the app may be closed while in the
        // background.
        if (pauseStatus)
        {
            SaveLevelData();
        }
    }
    #endregion

    void ExtraWordsToGems()
    {
        // All extra words count toward the reward, but at most 10 gem sprites fly.
        int extraWordCount = otherWords.Count;
        int extraWordPieceCount = Mathf.Min(otherWords.Count, 10);
        if (extraWordCount > 0)
        {
            int extraWordScaler = 1;
            if (PlayerPrefs.GetInt("Pro") == 1)
            {
                // Pro players get 2 gems per extra word instead of 1.
                extraWordScaler = 2;
            }

            // The gem sprites are children of the object named "ExtraGems", which needs at least
            // 10 of them.
            Transform extraGemParent = GameObject.Find("ExtraGems").transform;
            Vector3[] tempPath = new Vector3[3];
            tempPath[0] = otherWordsButton.transform.position;
            tempPath[1] = (otherWordsButton.transform.position + shopButton.transform.position) / 2;
            // The middle point is halfway between the two buttons, pushed 0.8 to 1.2 units right,
            // so the flight curves. All gems share the one path.
            tempPath[1] = tempPath[1] + Vector3.right * UnityEngine.Random.Range(0.8f, 1.2f);
            tempPath[2] = shopButton.transform.position;

            for (int i = 0; i < extraWordPieceCount; i++)
            {
                Transform targetExtraGem = extraGemParent.GetChild(i);
                targetExtraGem.position = tempPath[0];

                // Only the first gem's arrival adds the gems, all at once. For example, 12 extra
                // words as Pro fly 10 sprites and add 24 gems over 1.7 s.
                if (i == 0)
                {
                    targetExtraGem.DOPath(tempPath, 0.5f, PathType.CatmullRom).SetDelay(0.1f * i).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        targetExtraGem.gameObject.SetActive(false);
                        AddGem(extraWordCount * extraWordScaler, extraWordCount * 0.1f);

                    });
                }
                else
                {
                    // The other gems are staggered 0.1 s apart and are only hidden when they land.
                    targetExtraGem.DOPath(tempPath, 0.5f, PathType.CatmullRom).SetDelay(0.1f * i).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        targetExtraGem.gameObject.SetActive(false);
                    });
                }

            }

        }
    }

    private void ShowInterstitialAd()
    {
        int tempInterstitialWatchCount = PlayerPrefs.GetInt("WatchedInterstitialAdCount");
        bool isAdAvailable = AdmostController.instance.isReady(false);

        bool watchedInterstitialVideo = false;
        // GameFinish has already advanced this value, so it is the number of the next level.
        int currentLevel = PlayerPrefs.GetInt("LastSubmittedLevel");
        // From level 70 on, ads may come 30 s sooner: 120 s instead of 150 s since the last one.
        if (currentLevel >= 70)
            interstitialTimerMax = 120f;
        else
            interstitialTimerMax = 150f;


        if (isAdAvailable && (AdmostController.instance.interstitialTimer > interstitialTimerMax))
        {
            // Level 16, then every 4th level up to 70, every 3rd up to 892, and every 2nd after
            // that. For example, level 72 qualifies because 72 % 3 == 0, if an ad is ready and the
            // timer has passed.
            if (
                 (currentLevel == 16) ||
                 (currentLevel > 16 && currentLevel <= 70 && (currentLevel % 4 == 0)) ||
                 (currentLevel > 70 && currentLevel <= 892 && (currentLevel % 3 == 0)) ||
                 (currentLevel > 892 && (currentLevel % 2 == 0))
               )
            {
                watchedInterstitialVideo = true;

                tempInterstitialWatchCount++;
                AdmostController.instance.ShowInterstitial();
            }
        }

        // The count is saved only when an ad was shown.
        if (watchedInterstitialVideo)
        {
            PlayerPrefs.SetInt("WatchedInterstitialAdCount", tempInterstitialWatchCount);

            // Users without NoAds or Pro get the no-ads offer on their 2nd and 15th interstitial.
            if ((PlayerPrefs.GetInt("NoAds") == 0 && (PlayerPrefs.GetInt("Pro") == 0)))
            {
                if (tempInterstitialWatchCount == 2 || tempInterstitialWatchCount == 15)
                {
                    SetNoAdsPanelState(true);
                }
            }
        }
        else
        {
            // The rating prompt is tried only after a level with no ad: level 15 and every 50th
            // level above it.
            if (currentLevel == 15 || (currentLevel > 15 && (currentLevel % 50 == 0)))
            {
                rateUsController.RateUsEvent();
            }
        }
    }

    #region Coroutines
    private IEnumerator DailyPuzzleFinishWithDelay(int _heartCount)
    {
        // Daily mode logs this event and shows no interstitial.
        Facebook.Unity.FB.LogAppEvent("Günlük bulmaca tamamlandı.");
        ExtraWordsToGems();
        levelFinishController.Slide();
        // The steps are spaced 0.3 s, 0.5 s, 1 s and 0.5 s apart, so the daily result panel opens
        // about 2.3 s after the finish.
        yield return new WaitForSeconds(0.3f);
        // Passes 0.3 per flying gem, capped at 3. For example, 4 extra words give 1.2.
        levelFinishController.PrepareForLevelAnimation(Mathf.Min(otherWords.Count, 10) * 0.3f);
        yield return new WaitForSeconds(0.5f);
        GridFadeAnimationLevelFinish();
        GameObject.Find("CircleBG").GetComponent<SpriteRenderer>().DOFade(0f, 0.5f);
        for (int i = 0; i < wordGameGenerator.origin.childCount; i++)
        {
            // The letter tiles shrink away one after another, 0.1 s apart.
            wordGameGenerator.origin.GetChild(i).DOScale(Vector2.zero, 0.3f).SetDelay(i * 0.1f);
        }
        yield return new WaitForSeconds(1);
        levelFinishController.mask.DOFade(0.6f, 0.5f);
        // The mask now blocks taps on the grid behind the finish panel.
        levelFinishController.mask.raycastTarget = true;

        yield return new WaitForSeconds(0.5f);
        dailyPuzzleLevelFinishController.OpenDailyPuzzleFinishPanel(_heartCount);
    }

    private IEnumerator LevelFinishWithDelay()
    {
        // LastSubmittedLevel minus one matches the number reported by the start event when
        // GameFinish has advanced it. For example, starting at 12 reports 12, finishing writes 13,
        // and 13 - 1 = 12.
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, (PlayerPrefs.GetInt("LastSubmittedLevel") - 1) + ". bolum tamamlandi.");
        Facebook.Unity.FB.LogAppEvent((PlayerPrefs.GetInt("LastSubmittedLevel") - 1) + ". bölüm tamamlandı.");
        ExtraWordsToGems();
        levelFinishController.Slide();
        yield return new WaitForSeconds(0.3f);
        levelFinishController.PrepareForLevelAnimation(Mathf.Min(otherWords.Count, 10) * 0.3f);
        yield return new WaitForSeconds(0.5f);
        GridFadeAnimationLevelFinish();
        GameObject.Find("CircleBG").GetComponent<SpriteRenderer>().DOFade(0f, 0.5f);
        for (int i = 0; i < wordGameGenerator.origin.childCount; i++)
        {
            wordGameGenerator.origin.GetChild(i).DOScale(Vector2.zero, 0.3f).SetDelay(i * 0.1f);
        }
        yield return new WaitForSeconds(1);
        // The ad check comes after the grid has faded and before the level-up panel opens.
        ShowInterstitialAd();
        levelFinishController.mask.DOFade(0.6f, 0.5f);
        levelFinishController.mask.raycastTarget = true;
        // The level-finish panel opens to the level-up panel's y scale as its full width.
        levelFinishController.transform.DOScaleX(levelFinishController.levelUpPanel.transform.localScale.y, .2f).SetEase(Ease.OutBack);

        yield return new WaitForSeconds(0.5f);
        // After a further half second, the controller moves on.
        levelFinishController.NextLevel();
    }

    private IEnumerator RamadanLevelFinishWithDelay()
    {
        // Same timing as the normal finish, driven by the Ramadan finish controller.
        ExtraWordsToGems();
        ramadanLevelFinishController.Slide();
        yield return new WaitForSeconds(0.3f);
        ramadanLevelFinishController.PrepareForLevelAnimation(Mathf.Min(otherWords.Count, 10) * 0.3f);
        yield return new WaitForSeconds(0.5f);
        GridFadeAnimationLevelFinish();
        GameObject.Find("CircleBG").GetComponent<SpriteRenderer>().DOFade(0f, 0.5f);
        for (int i = 0; i < wordGameGenerator.origin.childCount; i++)
        {
            wordGameGenerator.origin.GetChild(i).DOScale(Vector2.zero, 0.3f).SetDelay(i * 0.1f);
        }
        yield return new WaitForSeconds(1);
        ShowInterstitialAd();
        ramadanLevelFinishController.mask.DOFade(0.6f, 0.5f);
        ramadanLevelFinishController.mask.raycastTarget = true;
        // Opens to its own y scale as the full width.
        ramadanLevelFinishController.transform.DOScaleX(ramadanLevelFinishController.transform.localScale.y, .2f).SetEase(Ease.OutBack);

        yield return new WaitForSeconds(0.5f);
        ramadanLevelFinishController.NextLevel();
    }
    #endregion

    public void GetLevelData()
    {
        string mainWordString = string.Empty;
        if (isRamadanModeActive)
        {
            mainWordString = PlayerPrefs.GetString("MainWordRamadan");
        }
        else if (isEventModeActive)
        {
            mainWordString = PlayerPrefs.GetString("MainWordEvent");
        }
        else if (isDailyPuzzleModeActive)
        {
            mainWordString = PlayerPrefs.GetString("MainWordDaily");
        }
        else
        {
            mainWordString = PlayerPrefs.GetString("MainWord");
        }


        // A save is used only if its main word equals the current level's first word. Otherwise it
        // belongs to a different level and is deleted.
        if (GetComponent<CrosswordsAlgorithm>().firstWord == mainWordString)
        {
            Debug.Log("GetLevelData");
            // Solved words go first, so their cells are fullFilled before the hint flags are
            // applied and those cells are skipped.
            ParseAndPlaceSolvedWord();
            ParseAndPlaceCopyCharacters();
            ParseOtherWords();
        }
        else
        {
            Debug.Log("REMOVE DATA");
            RemoveLevelData();
        }
        // The grid fade-in plays whether or not anything was restored.
        GridFadeAnimation();
    }

    void ParseOtherWords()
    {
        string otherWordString = string.Empty;
        if (isRamadanModeActive)
        {
            otherWordString = PlayerPrefs.GetString("OtherWordsRamadan");
        }
        else if (isEventModeActive)
        {
            otherWordString = PlayerPrefs.GetString("OtherWordsEvent");
        }
        else if (isDailyPuzzleModeActive)
        {
            otherWordString = PlayerPrefs.GetString("OtherWordsDaily");
        }
        else
        {
            otherWordString = PlayerPrefs.GetString("OtherWords");
        }

        // Very short saved strings are ignored. Words are joined with '-', so this parse assumes
        // no word contains a hyphen.
        if (otherWordString.Length > 1)
        {
            string[] otherWordArray = otherWordString.Split('-');
            Debug.Log("Other Words: " + otherWordArray);
            for (int i = 0; i < otherWordArray.Length; i++)
            {
                Debug.Log("ParseOtherWord");
                // Restores each word without the fly-in effect or the extra-words tutorial.
                AddOtherWord(otherWordArray[i], false);
            }
        }
    }

    private void ParseAndPlaceSolvedWord()
    {
        //Solved Word parse
        string[] solvedWords = null;

        if (isRamadanModeActive)
        {
            solvedWords = PlayerPrefs.GetString("SolvedWordsRamadan").Split('-');
        }
        else if (isEventModeActive)
        {
            solvedWords = PlayerPrefs.GetString("SolvedWordsEvent").Split('-');
        }
        else if (isDailyPuzzleModeActive)
        {
            solvedWords = PlayerPrefs.GetString("SolvedWordsDaily").Split('-');
        }
        else
        {
            solvedWords = PlayerPrefs.GetString("SolvedWords").Split('-');
        }

        // If every block is listed as solved, the level was finished but not recorded. Progress is
        // advanced and the scene reloads to the next level.
        if (solvedWords.Length == wordBlocks.Count)
        {
            Debug.Log("Tüm Kelimeler çözülmüş bölüm geçilmemiş görünüyor...!");
            PlayerPrefs.SetInt("LastSubmittedLevel", PlayerPrefs.GetInt("LastSubmittedLevel") + 1);
            if (LevelSystem.instance)
                LevelSystem.instance.RefreshLevelData();
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        for (int i = 0; i < solvedWords.Length; i++)
        {
            bool wordFound = false;
            for (int j = 0; j < wordBlocks.Count; j++)
            {
                // Saved words are placed in saved order, matched by exact word.
                if (wordBlocks[j].currentWord == solvedWords[i])
                {
                    wordFound = true;
                    PlaceWordBlock(wordBlocks[j]);
                    break;
                }
            }

            // Placement stops at the first saved word that is not on this grid.
            if (!wordFound)
            {

                break;
            }
        }

        //Solved Word parse
    }

    public void PlaceWordBlock(WordBlock targetWordBlock)
    {
        // Instant form of a solve, for restored saves: no fly-in, no sound and no tutorial check.
        if (!solvedWordList.Contains(targetWordBlock.currentWord))
            solvedWordList.Add(targetWordBlock.currentWord);

        targetWordBlock.isDone = true;

        for (int z = 0; z < targetWordBlock.cellList.Count; z++)
        {
            // Only fullFilled is set, so SaveCopyCharacters, which saves
            // isFilled-but-not-fullFilled cells, never counts these cells as hinted.
            targetWordBlock.cellList[z].GetComponent<CellObject>().fullFilled = true;

            GameObject tempCoverWord = ObjectPool.instance.GetCoverCellObject();
            targetWordBlock.coverList.Add(tempCoverWord);
            tempCoverWord.transform.GetComponent<Image>().color = mainColorWithAlpha;
            tempCoverWord.transform.GetChild(0).GetComponent<Text>().color = fontColorActive;

            Transform scaleTransform = targetWordBlock.cellList[z].transform;
            tempCoverWord.transform.position = targetWordBlock.cellList[z].transform.position;
            tempCoverWord.transform.GetChild(0).GetComponent<Text>().text = targetWordBlock.cellList[z].transform.GetChild(0).GetComponent<Text>().text;
            tempCoverWord.transform.SetParent(targetWordBlock.cellList[z].transform.parent);
            // Same end state as TextTweenAnimation: the cover sits at the cell at 2.2 times its
            // scale, fully in the main colour.
            tempCoverWord.transform.localScale = scaleTransform.localScale * 2.2f;
            tempCoverWord.GetComponent<Image>().color = mainColor;

            // innerObject must point at the cover, so a later "already found" flash acts on it.
            targetWordBlock.cellList[z].GetComponent<CellObject>().innerObject = tempCoverWord.transform;
        }
    }

    #region Animations
    public void GridFadeAnimation()
    {
        Debug.Log("GridFadeAnimation");
        List<Transform> childObjects = new List<Transform>();
        for (int i = 0; i < gridParent.childCount; i++)
        {
            childObjects.Add(gridParent.GetChild(i).transform);
        }

        // Sorts from top to bottom, and left to right within a row, so the 0.01 s stagger sweeps
        // the grid in reading order.
        childObjects.Sort(delegate (Transform a, Transform b)
        {
            int valueY = b.position.y.CompareTo(a.position.y);
            if (valueY != 0) return valueY;
            return a.position.x.CompareTo(b.position.x);
        });

        for (int i = 0; i < childObjects.Count; i++)
        {
            float tempDownOffset = 200f;
            // Each child starts 200 local units low and rises 200 units back to its place over 0.2
            // s.
            childObjects[i].transform.localPosition += Vector3.down * tempDownOffset;
            childObjects[i].transform.DOLocalMoveY(tempDownOffset, 0.2f).SetDelay(0.01f * i).SetRelative();
            // Colour alpha is zeroed first so every child fades in from invisible.
            Color tempColor = childObjects[i].GetComponent<Image>().color;
            tempColor.a = 0;
            childObjects[i].GetComponent<Image>().color = tempColor;

            // Cells fade in to the background colour: 30% opaque on dark templates, fully opaque
            // otherwise. bgColor is static, so this alpha persists for later users.
            if (darkTemplate)
            {
                bgColor.a = 0.3f;
            }
            else
                bgColor.a = 1;

            if (childObjects[i].GetComponent<CellObject>())
            {
                childObjects[i].GetComponent<Image>().DOColor(bgColor, 0.3f).SetDelay(0.01f * i).SetEase(Ease.Linear);
            }
            else
            {
                // Grid children without a CellObject keep their colour and only fade to full
                // alpha.
                childObjects[i].GetComponent<Image>().DOFade(1f, 0.3f).SetDelay(0.01f * i).SetEase(Ease.Linear);
            }

            // Every grid child must have a Text as its first child, because the letter fades in
            // separately.
            Color tempTextColor = childObjects[i].GetChild(0).GetComponent<Text>().color;
            tempTextColor.a = 0;
            childObjects[i].GetChild(0).GetComponent<Text>().color = tempTextColor;
            childObjects[i].GetChild(0).GetComponent<Text>().DOFade(1f, 0.3f).SetDelay(0.01f * i).SetEase(Ease.Linear);

        }
    }

    public void GridFadeAnimationLevelFinish()
    {

        // Stretches the exit timings: the slide takes 0.2 × 3.5 = 0.7 s and the fade 0.15 × 3.5 =
        // 0.525 s.
        float waitTimeSpeed = 3.5f;
        Debug.Log("GridFadeAnimationLevelFinish");
        List<Transform> childObjects = new List<Transform>();
        for (int i = 0; i < gridParent.childCount; i++)
        {
            childObjects.Add(gridParent.GetChild(i).transform);
        }

        childObjects.Sort(delegate (Transform a, Transform b)
        {
            // Ascending y, so the sweep starts from the bottom row, the reverse of the fade-in.
            int valueY = a.position.y.CompareTo(b.position.y);
            if (valueY != 0) return valueY;
            return a.position.x.CompareTo(b.position.x);
        });

        for (int i = 0; i < childObjects.Count; i++)
        {
            float tempDownOffset = 200f;
            // Slides each child 200 units down relative to its current place, fading its image and
            // text together.
            childObjects[i].transform.DOLocalMoveY(-tempDownOffset, 0.2f * waitTimeSpeed).SetDelay(0.01f * i).SetRelative().SetEase(Ease.Linear);
            childObjects[i].GetComponent<Image>().DOFade(0f, 0.15f * waitTimeSpeed).SetDelay(0.01f * i).SetEase(Ease.Linear);
            childObjects[i].GetChild(0).GetComponent<Text>().DOFade(0f, 0.15f * waitTimeSpeed).SetDelay(0.01f * i).SetEase(Ease.Linear);

            // A second child is the daily heart, which shrinks away with the grid.
            if (childObjects[i].childCount == 2)
            {
                childObjects[i].GetChild(1).DOScale(Vector3.zero, 0.4f); //Hide heart
            }
        }
    }
    #endregion

    private void ParseAndPlaceCopyCharacters()
    {
        string copyString = string.Empty;
        if (isRamadanModeActive)
        {
            copyString = PlayerPrefs.GetString("CopyCharactersRamadan");
        }
        else if (isEventModeActive)
        {
            copyString = PlayerPrefs.GetString("CopyCharactersEvent");
        }
        else if (isDailyPuzzleModeActive)
        {
            copyString = PlayerPrefs.GetString("CopyCharactersDaily");
        }
        else
        {
            copyString = PlayerPrefs.GetString("CopyCharacters");
        }


        if (copyString.Length > 0)
        {
            // One 0 or 1 per cellObjects index. For example, "0-1-0" marks only the second cell as
            // revealed by a hint.
            string[] copyArray = copyString.Split('-');
            // Applied only if the flag count equals the current cell count. Otherwise the whole
            // string is ignored, because indices would not line up.
            if (copyArray.Length == cellObjects.Count)
            {
                for (int i = 0; i < copyArray.Length; i++)
                {
                    // A value that is not a number makes int.Parse throw.
                    if (int.Parse(copyArray[i]) == 1)
                    {
                        // Cells already completed by restored words stay as they are.
                        if (!cellObjects[i].fullFilled)
                        {
                            cellObjects[i].isFilled = true;
                            // Restores the hint letter. isFilled is set first, so FillCopyList
                            // will not offer the cell again.
                            cellObjects[i].Fill(0.2f);
                        }
                    }
                }
            }
        }
    }

    public void RemoveLevelData()
    {
        Debug.Log("RemoveLevelData");
        // Deletes only the four keys of the active mode. Other modes' saves stay.
        if (isRamadanModeActive)
        {
            PlayerPrefs.DeleteKey("MainWordRamadan");
            PlayerPrefs.DeleteKey("OtherWordsRamadan");
            PlayerPrefs.DeleteKey("SolvedWordsRamadan");
            PlayerPrefs.DeleteKey("CopyCharactersRamadan");
        }
        else if (isEventModeActive)
        {
            PlayerPrefs.DeleteKey("MainWordEvent");
            PlayerPrefs.DeleteKey("OtherWordsEvent");
            PlayerPrefs.DeleteKey("SolvedWordsEvent");
            PlayerPrefs.DeleteKey("CopyCharactersEvent");
        }
        else if (isDailyPuzzleModeActive)
        {
            PlayerPrefs.DeleteKey("MainWordDaily");
            PlayerPrefs.DeleteKey("OtherWordsDaily");
            PlayerPrefs.DeleteKey("SolvedWordsDaily");
            PlayerPrefs.DeleteKey("CopyCharactersDaily");
        }
        else
        {
            PlayerPrefs.DeleteKey("MainWord");
            PlayerPrefs.DeleteKey("OtherWords");
            PlayerPrefs.DeleteKey("SolvedWords");
            PlayerPrefs.DeleteKey("CopyCharacters");
        }
    }

    public void SaveLevelData()
    {
        // Nothing is saved after the finish, because GameFinish has already removed the save.
        if (!isFinished)
        {
            // A save is written only when there is progress: a done block, a hinted cell, or an
            // extra word.
            bool saveFlag = false;
            for (int i = 0; i < wordBlocks.Count; i++)
            {
                if (wordBlocks[i].isDone)
                {
                    saveFlag = true;
                    break;
                }
            }

            if (!saveFlag)
            {
                for (int i = 0; i < cellObjects.Count; i++)
                {
                    if (cellObjects[i].isFilled)
                    {
                        saveFlag = true;
                        break;
                    }
                }
            }


            if (!saveFlag && otherWords.Count > 0)
                saveFlag = true;


            if (saveFlag)
            {
                Debug.Log("SAVE LEVEL DATA");
                // The main word identifies the level, and GetLevelData compares against it.
                if (isRamadanModeActive)
                {
                    PlayerPrefs.SetString("MainWordRamadan", GetComponent<CrosswordsAlgorithm>().firstWord);
                }
                else if (isEventModeActive)
                {
                    PlayerPrefs.SetString("MainWordEvent", GetComponent<CrosswordsAlgorithm>().firstWord);
                }
                else if (isDailyPuzzleModeActive)
                {
                    PlayerPrefs.SetString("MainWordDaily", GetComponent<CrosswordsAlgorithm>().firstWord);
                }
                else
                {
                    PlayerPrefs.SetString("MainWord", GetComponent<CrosswordsAlgorithm>().firstWord);
                }

                Debug.Log(wordBlocks[0].currentWord);
                // Each part writes its own key only when it has something to save. Otherwise that
                // key keeps its previous value.
                SaveSolvedWords();
                SaveCopyCharacters();
                SaveOtherWords();
            }
        }
    }

    public void SaveOtherWords()
    {
        string otherWordString = string.Empty;
        bool saveFlag = false;
        if (otherWords.Count > 0)
        {
            saveFlag = true;
        }

        if (saveFlag)
        {
            // For example, ["ART", "TAR"] becomes "ART-TAR".
            for (int j = 0; j < otherWords.Count; j++)
            {
                if (j == 0)
                {
                    otherWordString += otherWords[j];
                }
                else
                {
                    otherWordString += "-" + otherWords[j];
                }
            }
            Debug.Log("Other Words String: " + otherWordString);
            if (isRamadanModeActive)
            {
                PlayerPrefs.SetString("OtherWordsRamadan", otherWordString);
            }
            else if (isEventModeActive)
            {
                PlayerPrefs.SetString("OtherWordsEvent", otherWordString);
            }
            else if (isDailyPuzzleModeActive)
            {
                PlayerPrefs.SetString("OtherWordsDaily", otherWordString);
            }
            else
            {
                PlayerPrefs.SetString("OtherWords", otherWordString);
            }
        }
    }

    public void SaveSolvedWords()
    {
        string solvedWordsString = string.Empty;
        bool saveFlag = false;
        for (int i = 0; i < wordBlocks.Count; i++)
        {
            if (wordBlocks[i].isDone)
            {
                saveFlag = true;
                break;
            }
        }
        Debug.Log("Save Flag: " + saveFlag);

        if (saveFlag)
        {
            // Done blocks in list order, including blocks completed through crossing words. For
            // example, "CAT-ACT".
            for (int j = 0; j < wordBlocks.Count; j++)
            {
                if (wordBlocks[j].isDone)
                {
                    if (solvedWordsString == string.Empty)
                    {
                        solvedWordsString += wordBlocks[j].currentWord;
                    }
                    else
                    {
                        solvedWordsString += "-" + wordBlocks[j].currentWord;
                    }
                }
            }
            Debug.Log("Solved Words: " + solvedWordsString);
            if (isRamadanModeActive)
            {
                PlayerPrefs.SetString("SolvedWordsRamadan", solvedWordsString);
            }
            else if (isEventModeActive)
            {
                PlayerPrefs.SetString("SolvedWordsEvent", solvedWordsString);
            }
            else if (isDailyPuzzleModeActive)
            {
                PlayerPrefs.SetString("SolvedWordsDaily", solvedWordsString);
            }
            else
            {
                PlayerPrefs.SetString("SolvedWords", solvedWordsString);
            }
        }
    }

    public void SaveCopyCharacters()
    {
        Debug.Log("Save Copy Characters");
        Debug.Log("Save Copy Characters: " + cellObjects.Count);
        string copyString = string.Empty;
        bool saveFlag = false;
        // Saved only if some cell holds a hint letter that is not yet part of a completed word.
        for (int i = 0; i < cellObjects.Count; i++)
        {
            if (!cellObjects[i].fullFilled && cellObjects[i].isFilled)
            {
                saveFlag = true;
                break;
            }
        }

        if (saveFlag)
        {
            // Writes one flag per cell in cellObjects order: 1 for a hinted cell not yet in a
            // completed word, else 0. For example, four cells with the third hinted give
            // "0-0-1-0".
            for (int j = 0; j < cellObjects.Count; j++)
            {
                if (!cellObjects[j].fullFilled && cellObjects[j].isFilled)
                {
                    if (j == 0)
                    {
                        copyString += "1";
                    }
                    else
                    {
                        copyString += "-1";
                    }
                }
                else
                {
                    if (j == 0)
                    {
                        copyString += "0";
                    }
                    else
                    {
                        copyString += "-0";
                    }
                }
            }
            Debug.Log("Copy Characters: " + copyString);
            if (isRamadanModeActive)
            {
                PlayerPrefs.SetString("CopyCharactersRamadan", copyString);
            }
            else if (isEventModeActive)
            {
                PlayerPrefs.SetString("CopyCharactersEvent", copyString);
            }
            else if (isDailyPuzzleModeActive)
            {
                PlayerPrefs.SetString("CopyCharactersDaily", copyString);
            }
            else
            {
                PlayerPrefs.SetString("CopyCharacters", copyString);
            }
        }
    }

    #region Back Function
    public void Back()
    {
        // Later calls, from the key or the button, do nothing while the exit runs.
        if (!backFlag)
        {
            backFlag = true;
            // Only the first visible tutorial canvas in this order is faded.
            if (drawTutorialCanvas.activeSelf)
            {
                drawTutorialCanvas.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
            }
            else if (hintTutorialCanvas.activeSelf)
            {
                hintTutorialCanvas.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
            }
            else if (autoSolveTutorialCanvas.activeSelf)
            {
                autoSolveTutorialCanvas.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
            }

            if (guideHand.activeSelf)
            {
                guideHand.SetActive(false);
            }

            // Saves before the exit. This also sets the save latch, so quitting during the exit
            // does not save again.
            ForceSave();
            GameObject.Find("CircleBG").GetComponent<SpriteRenderer>().DOFade(0f, 0.5f);
            for (int i = 0; i < wordGameGenerator.origin.childCount; i++)
            {
                wordGameGenerator.origin.GetChild(i).DOScale(Vector2.zero, 0.3f).SetDelay(i * 0.1f);
            }

            // Passing 0 starts the finish controller's preparation without extra delay.
            levelFinishController.PrepareForLevelAnimation(0);
            GridFadeAnimationLevelFinish();
            // The menu loads after 1 s, once the exit animations have mostly run.
            Invoke("Delay", 1f);
        }
    }

    void Delay()
    {
        // Pooled objects are released before the scene changes.
        ObjectPool.instance.ClearAllUsedObjects();
        SceneManager.LoadScene("Menu");
    }
    #endregion

    #region Button Functions
    public void TapticTilt(int index)
    {
        // The int is cast to the feedback enum, so the button must pass a valid member value.
        TapticManager.Impact((ImpactFeedback)index);
    }

    public void PlayButtonSound()
    {
        if (SoundManager.instance)
            SoundManager.instance.PlayNormalSound((int)AudioClips.Click1);
    }

    private void ReEnableAutoSolvePowerUp()
    {
        isAutoSolvePowerUpEnable = true;
    }

    public void SolveRandomWord()
    {
        bool wordNotFound = false;
        WordBlock randomWord = null;
        // Takes the first unfinished block in list order. wordNotFound is set true when one
        // exists.
        for (int i = 0; i < wordBlocks.Count; i++)
        {
            if (!wordBlocks[i].isDone)
            {
                randomWord = wordBlocks[i];
                wordNotFound = true;
                break;
            }
        }

        // Nothing happens when every block is done or during the one-second daily lockout.
        if (wordNotFound && isAutoSolvePowerUpEnable)
        {
            // The auto-solve tutorial of the normal mode is free. Otherwise it costs 300 gems, and
            // with fewer than that the store opens instead.
            if (!isDailyPuzzleModeActive && !isRamadanModeActive && !isEventModeActive && (PlayerPrefs.GetInt("TutorialStateAutoSolve", 0) == 0) && GetComponent<CrosswordsAlgorithm>().levelIndex == 2)
            {
                StartAutoSolveTutorial(false);
                CheckTutorials();
            }
            else if (targetGemCount >= 300)
            {
                AddGem(-300);
            }
            else
            {
                // Without enough gems, the store opens and no word is solved.
                StoreController.instance.Show();
                return;
            }

            if (isDailyPuzzleModeActive)
            {
                isAutoSolvePowerUpEnable = false; //Auto-Solve powerup is blocked for a second after use.
                Invoke("ReEnableAutoSolvePowerUp", 1.0f);
            }

            // Rebuilds the word as a trace: for each letter, the first tile with that text not yet
            // used. Repeated letters therefore take different tiles, and the tiles must contain
            // every letter of the word.
            List<Transform> input = new List<Transform>();

            for (int i = 0; i < randomWord.currentWord.Length; i++)
            {
                char tempChar = randomWord.currentWord[i];
                for (int j = 0; j < wordGameGenerator.origin.childCount; j++)
                {
                    string tempText = wordGameGenerator.origin.GetChild(j).GetChild(0).GetComponent<Text>().text;
                    if (tempText.Equals(tempChar.ToString()) && !input.Contains(wordGameGenerator.origin.GetChild(j)))
                    {
                        input.Add(wordGameGenerator.origin.GetChild(j));
                        break;
                    }
                }
            }
            // Goes through the normal solve path, so animation, hearts, saving state and the
            // finish check all apply.
            CheckWord(randomWord.currentWord, input);

            Fabric.Answers.Answers.LogCustom("Power Up: Auto solve, used.");
        }
    }

    #region Tutorials

    public void StartDrawTutorial()
    {
        Debug.Log("StartDrawTutorial");
        // The canvas and its text open once. Later calls from CheckTutorials only redraw the hand.
        if (!drawTutorial)
        {
            drawTutorial = true;
            drawTutorialCanvas.gameObject.SetActive(true);
            drawTutorialCanvas.transform.Find("Stage").GetComponent<TextFadeTutorial>().Write();
        }


        WordBlock firstWord = null;
        // found stays true when every block is done, and then no hand is drawn.
        bool found = true;
        for (int i = 0; i < wordBlocks.Count; i++)
        {
            if (!wordBlocks[i].isDone)
            {
                firstWord = wordBlocks[i];
                found = false;
                break;
            }
        }

        if (!found)
        {
            List<Vector3> input = new List<Vector3>();

            for (int i = 0; i < firstWord.currentWord.Length; i++)
            {
                char tempChar = firstWord.currentWord[i];
                for (int j = 0; j < wordGameGenerator.origin.childCount; j++)
                {
                    string tempText = wordGameGenerator.origin.GetChild(j).GetChild(0).GetComponent<Text>().text;
                    // Tile positions already used are skipped, so repeated letters trace different
                    // tiles.
                    if (tempText.Equals(tempChar.ToString()) && !input.Contains(wordGameGenerator.origin.GetChild(j).position))
                    {
                        input.Add(wordGameGenerator.origin.GetChild(j).position);
                        break;
                    }
                }
            }

            // Clearing the trail and killing old tweens stops a previous path from drawing a line
            // to the new start.
            guideHand.GetComponent<TrailRenderer>().Clear();
            guideHand.transform.DOKill();
            guideHand.transform.position = input[0];
            // Loops the trace forever at 1.5 s per pass. The trail is cleared on each restart so
            // no line jumps from the last tile back to the first.
            guideHand.transform.DOPath(input.ToArray(), 1.5f, PathType.Linear).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear)
                .OnStepComplete(() =>
                {
                    guideHand.GetComponent<TrailRenderer>().Clear();
                });
            guideHand.SetActive(true);
        }
    }

    public void StartHintTutorial(bool activeState)
    {
        if (activeState)
        {
            hintTutorialCanvas.SetActive(true);
            hintTutorialCanvas.transform.Find("Stage").GetComponent<TextFadeTutorial>().Write();
        }
        else
        {
            hintTutorialCanvas.SetActive(false);
        }
    }

    public void StartDailyPuzzleTutorial(bool activeState)
    {
        if (activeState)
        {
            // Raises the main canvas above the board while the tutorial shows. Closing sets it
            // back to 2.
            GameObject.Find("Canvas").GetComponent<Canvas>().sortingOrder = 6;
            dailyPuzzleTutorialCanvas.SetActive(true);
            dailyPuzzleTutorialCanvas.transform.Find("Stage").GetComponent<TextFadeTutorial>().Write();
            // After 1.5 s the hand traces the heart word. After 3 s the tutorial is saved as seen
            // and becomes closable by a tap.
            Invoke("DailyPuzzleTutorialDone", 3);
            Invoke("DailyPuzzleGuideHandAnimation", 1.5f);

        }
        else
        {
            GameObject.Find("Canvas").GetComponent<Canvas>().sortingOrder = 2;
            dailyPuzzleTutorialCanvas.SetActive(false);
        }
    }

    public void DailyPuzzleGuideHandAnimation()
    {
        string wordThatHeartAttached = GetComponent<DailyPuzzleModeController>().wordThatHeartAttached;
        WordBlock wordTochange = null;
        for (int i = 0; i < wordBlocks.Count; i++)
        {
            Debug.Log("Word Block Text: " + wordBlocks[i].currentWord + " ? " + wordThatHeartAttached);
            // A block whose word matches the heart word must exist, because its cells are read
            // below.
            if (wordBlocks[i].currentWord == wordThatHeartAttached)
            {
                wordTochange = wordBlocks[i];
                break;
            }
        }


        if (wordTochange.cellList.Count > 0)
        {
            Vector3[] path = new Vector3[wordTochange.cellList.Count];
            for (int i = 0; i < wordTochange.cellList.Count; i++)
            {
                path[i] = wordTochange.cellList[i].transform.position;
            }

            dailyPuzzleTutorialCanvas.transform.Find("DailyPuzzleHand").position = path[0];
            dailyPuzzleTutorialCanvas.transform.Find("DailyPuzzleHand").transform.GetChild(0).GetComponent<SpriteRenderer>().DOFade(1f, 0.5f);
            // The hand moves back and forth over the heart word's cells, looping with yoyo.
            dailyPuzzleTutorialCanvas.transform.Find("DailyPuzzleHand").DOPath(path, 1.5f, PathType.Linear).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);

        }

    }

    void DailyPuzzleTutorialDone()
    {
        // Saved as seen here, when it becomes closable, not when it closes.
        PlayerPrefs.SetInt("TutorialDailyPuzzle", 1);
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerClick;
        // A tap on the tutorial's "Image" object closes it. Each call adds one more listener to
        // that trigger.
        entry.callback.AddListener((eventData) =>
        {
            StartDailyPuzzleTutorial(false);
        });

        dailyPuzzleTutorialCanvas.transform.Find("Image").GetComponent<EventTrigger>().triggers.Add(entry);
    }

    public void StartAutoSolveTutorial(bool activeState)
    {
        if (activeState)
        {
            autoSolveTutorialCanvas.SetActive(true);
            autoSolveTutorialCanvas.transform.Find("Stage").GetComponent<TextFadeTutorial>().Write();
        }
        else
        {
            // Closing puts the input canvas at sorting order 4, which the tutorial branch in
            // SetColors had skipped.
            GameObject.Find("InputCanvas").GetComponent<Canvas>().sortingOrder = 4;
            autoSolveTutorialCanvas.SetActive(false);
        }

    }

    public void CheckTutorials()
    {

        // Only normal mode has these tutorials.
        if (isDailyPuzzleModeActive || isRamadanModeActive || isEventModeActive)
            return;

        // Reached after each solved word on level 0. The overlay hides, and while words remain it
        // reopens after 1 s on the next word. The flag is saved only when all words are done, so
        // leaving midway repeats the tutorial.
        if (PlayerPrefs.GetInt("TutorialStateDraw", 0) == 0 && GetComponent<CrosswordsAlgorithm>().levelIndex == 0)
        {
            drawTutorialCanvas.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
            guideHand.SetActive(false);
            int unfinishedWordBlockCount = 0;
            for (int i = 0; i < wordBlocks.Count; i++)
            {
                if (!wordBlocks[i].isDone)
                {
                    unfinishedWordBlockCount++;
                }
            }

            if (unfinishedWordBlockCount == 0)
            {
                PlayerPrefs.SetInt("TutorialStateDraw", 1);
            }
            else
            {
                Invoke("StartDrawTutorial", 1);
            }
        }
        else if (PlayerPrefs.GetInt("TutorialStateHint", 0) == 0 && GetComponent<CrosswordsAlgorithm>().levelIndex == 1)
        {
            PlayerPrefs.SetInt("TutorialStateHint", 1);
            // The reward button appears only now. The copy button had already popped in when the
            // tutorial started.
            rewardAdButton.transform.DOScale(buttonScaleValue, .5f).SetDelay(1f).SetEase(Ease.OutBack);
            inputController.enabled = true;

            copyButton.transform.GetChild(0).gameObject.SetActive(true);
            copyButton.transform.GetChild(1).gameObject.SetActive(true);
            copyButton.transform.GetChild(2).gameObject.SetActive(true);

        }
        else if (PlayerPrefs.GetInt("TutorialStateAutoSolve", 0) == 0 && GetComponent<CrosswordsAlgorithm>().levelIndex == 2)
        {
            PlayerPrefs.SetInt("TutorialStateAutoSolve", 1);
            inputController.enabled = true;

            autoSolveButton.transform.GetChild(0).gameObject.SetActive(true);
            autoSolveButton.transform.GetChild(1).gameObject.SetActive(true);
            autoSolveButton.transform.GetChild(2).gameObject.SetActive(true);

            mixButton.transform.DOScale(buttonScaleValue, .5f).SetDelay(1f).SetEase(Ease.OutBack);
            copyButton.transform.DOScale(buttonScaleValue, .5f).SetDelay(1f).SetEase(Ease.OutBack);
            rewardAdButton.transform.DOScale(buttonScaleValue, .5f).SetDelay(1f).SetEase(Ease.OutBack);
            otherWordsButton.transform.DOScale(buttonScaleValue, .5f).SetDelay(1f).SetEase(Ease.OutBack);

        }


    }
    #endregion

    #endregion
}
