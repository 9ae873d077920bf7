/*
 * Shows the end-of-daily-puzzle reward panel. It banks the hearts the player just collected into a
 * stored running total and animates a progress bar toward 100. When the total crosses a threshold
 * in packageLimits, it opens a reward package and grants gems. OpenDailyPuzzleFinishPanel must run
 * first: it fixes the starting total, calls Init to draw that state, and only then starts the
 * AddHeart coroutine. While the count tweens, SetHeartCount is called every frame and keeps
 * packageIndex in step with the displayed total. resumeButton stays disabled until the final
 * animation completes.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyPuzzleLevelFinishController : MonoBehaviour
{

    public Transform packageIcons;
    public Transform gift;
    public Transform collectedHeartCountPanel;
    public Color[] packageColors;
    public Sprite[] packageUpImages;
    public Sprite[] packageImages;
    public int[] giftCounts;
    public int[] packageLimits;
    /// <summary>
    /// Index of the package currently being filled; SetHeartCount moves it forward as the tweened
    /// total crosses each limit.
    /// </summary>
    public int packageIndex;
    public int totalHeartCount;
    /// <summary>
    /// End value for the total-heart tween, capped at 100 in AddHeart, while totalHeartCount holds
    /// the value currently on screen.
    /// </summary>
    private int targetTotalHeartCount;
    public int collectedHeartCount;

    public Button resumeButton;
    public Image mainPackageImage;
    public Image mainPackageUpImage;
    public Text totalHeartText;
    public Text collectedtotalHeartText;
    public Image totalHeartFilledImage;
    public Image filledBarCirclePin;
    /// <summary>
    /// Bar fill fraction, which is the heart total divided by 100.
    /// </summary>
    float ratio;

    public void OpenDailyPuzzleFinishPanel(int heartCount)
    {
        collectedHeartCount = heartCount;
        collectedtotalHeartText.text = "+" + collectedHeartCount;
        // A stored total of 90 or more is treated as a finished cycle, so both the saved and the
        // in-memory totals restart from zero before the new hearts are added.
        totalHeartCount = PlayerPrefs.GetInt("TotalHeartCount");
        if (totalHeartCount >= 90)
        {
            PlayerPrefs.SetInt("TotalHeartCount", 0);
            totalHeartCount = 0;
        }
        // Init must run before the save below, because it draws the bar from the old total that
        // AddHeart then animates away from.
        Init();
        // The stored value is read again rather than using totalHeartCount, so after a reset the
        // saved total becomes just heartCount.
        PlayerPrefs.SetInt("TotalHeartCount", PlayerPrefs.GetInt("TotalHeartCount") + heartCount);
        StartCoroutine(AddHeart(heartCount));
        // Animates the x scale to match the current y scale.
        this.transform.DOScaleX(this.transform.localScale.y, 0.3f);
    }
    public void Init()
    {
        resumeButton.interactable = false;
        targetTotalHeartCount = totalHeartCount;
        packageIndex = GetPackageIndex(targetTotalHeartCount);
        mainPackageImage.sprite = packageImages[packageIndex];
        mainPackageUpImage.sprite = packageUpImages[packageIndex];
        filledBarCirclePin.color = packageColors[packageIndex];
        totalHeartFilledImage.color = packageColors[packageIndex];
        // Package icons below the current index are shown as already earned; the rest are hidden
        // until SetHeartCount pops them in.
        for (int i = 0; i < packageIcons.childCount; i++)
        {
            if (packageIndex > i)
            {
                packageIcons.GetChild(i).Find("Package").gameObject.SetActive(true);
            }
            else
            {
                packageIcons.GetChild(i).Find("Package").gameObject.SetActive(false);
            }
        }
        ratio = targetTotalHeartCount / 100f;
        totalHeartFilledImage.fillAmount = ratio;
        SetPinPosition();
        totalHeartText.text = "" + totalHeartCount;
    }


    IEnumerator AddHeart(int value)
    {

        yield return new WaitForSeconds(1f);
        // Comparing the package index before and after adding the hearts decides whether a package
        // opens or the current one just shakes.
        int lastPackageIndex = GetPackageIndex(targetTotalHeartCount);
        targetTotalHeartCount += value;
        // With limits of, for example, 30, 60 and 90, a total of 85 plus 20 is capped to 100, and
        // the index moves from 2 to 3.
        targetTotalHeartCount = Mathf.Min(targetTotalHeartCount, 100);
        int thisPackageIndex = GetPackageIndex(targetTotalHeartCount);

        DOTween.To(() => totalHeartCount, x => totalHeartCount = x, targetTotalHeartCount, 0.5f).SetEase(Ease.Linear).OnUpdate(() =>
        {
            SetHeartCount();
        });

        DOTween.To(() => collectedHeartCount, x => collectedHeartCount = x, 0, 0.5f).SetEase(Ease.Linear).OnUpdate(() =>
        {
            SetCollectedHeartCount();
        });

        collectedHeartCountPanel.DOScale(Vector2.zero, 0.5f).SetDelay(1f).SetEase(Ease.Linear);

        ratio = targetTotalHeartCount / 100f;
        totalHeartFilledImage.DOFillAmount(ratio, 0.5f).OnUpdate(delegate
        {
            SetPinPosition();
        }).SetEase(Ease.Linear);

        // Only the package that was being filled opens, even if one gain crosses several limits;
        // in both branches resumeButton is re-enabled only when the animation completes.
        if (lastPackageIndex < thisPackageIndex)
        {
            PackageOpenAnimation(lastPackageIndex);
        }
        else
        {
            mainPackageImage.transform.DOShakeRotation(1, Vector3.forward * 15, 10).SetDelay(0.2f);
            mainPackageImage.transform.DOShakeScale(1, Vector2.one * 0.2f, 10).SetDelay(0.2f).OnComplete(() =>
            {
                resumeButton.interactable = true;
            });
        }
    }
    public void PackageOpenAnimation(int packIndex)
    {
        mainPackageUpImage.transform.DOLocalMoveY(120, 1).SetDelay(0.5f).SetRelative();
        mainPackageUpImage.transform.DOLocalMoveX(50, 1).SetDelay(0.5f).SetRelative();
        mainPackageUpImage.transform.DORotate(Vector3.forward * -30, 1).SetDelay(0.5f).SetRelative().OnStart(() =>
        {
            this.transform.Find("PackageEffect").gameObject.SetActive(true);
        });
        mainPackageImage.DOFade(0, 0.5f).SetDelay(1f);
        mainPackageUpImage.DOFade(0, 0.5f).SetDelay(1f);
        Debug.Log("Package Animation : " + packIndex);
        int giftCount = giftCounts[packIndex];
        gift.Find("GiftCount").GetComponent<Text>().text = "+" + giftCount;
        gift.transform.DOLocalMoveY(50, 0.5f).SetDelay(1.2f).SetRelative().SetLoops(2, LoopType.Yoyo);
        gift.DOScale(Vector2.one, 0.5f).SetEase(Ease.OutBack).SetDelay(1.2f).SetEase(Ease.Linear).OnComplete(() =>
        {
            resumeButton.interactable = true;
        });
        // The gift count from giftCounts is added straight to the saved gem balance.
        PlayerPrefs.SetInt("GemCount", PlayerPrefs.GetInt("GemCount") + giftCount);
        // Logs a custom analytics event that includes the one-based package number.
        Fabric.Answers.Answers.LogCustom("Günlük Bulmaca " + (packIndex + 1) + ". Ödül Paketi açıldı.");
        // When package index 3 or higher opens, the saved total is cleared for the next cycle.
        if (packIndex >= 3)
        {
            PlayerPrefs.SetInt("TotalHeartCount", 0);
        }
    }
    /// <summary>
    /// Runs on every update of the total tween. It refreshes the label and detects limit crossings,
    /// so each crossed package icon is animated exactly once.
    /// </summary>
    void SetHeartCount()
    {
        if (totalHeartCount >= 90)
        {
            totalHeartText.DOFade(0, 1);
        }
        totalHeartText.text = "" + totalHeartCount;
        int targetPackIndex = GetPackageIndex(totalHeartCount);
        if (targetPackIndex > packageIndex)
        {
            packageIndex = targetPackIndex;
            // Icons with an index below packageIndex count as earned, matching Init, so the newly
            // reached icon is packageIndex - 1.
            PackageAnimation(packageIndex - 1);
        }
    }

    void SetCollectedHeartCount()
    {
        collectedtotalHeartText.text = "+" + collectedHeartCount;
    }
    void PackageAnimation(int index = 0)
    {
        // Remembers the icon's scale, zeroes it, and then tweens it back so the icon grows in from
        // nothing.
        Transform targetPackage = packageIcons.GetChild(index).Find("Package");
        Vector3 targetScale = targetPackage.localScale;
        targetPackage.localScale = Vector3.zero;
        targetPackage.gameObject.SetActive(true);
        targetPackage.DOScale(targetScale, 1f).SetEase(Ease.OutBack);
        Debug.Log("Package Animation");
        if (SoundManager.instance)
        {
            SoundManager.instance.PlayNormalSound((int)AudioClips.Success);
        }
    }
    /// <summary>
    /// Converts the bar's fill into x positions for the pin and the label. For ratio 0.5, pinX =
    /// -352 + 352 = 0 and textX = -460 + 551 = 91; the label stops at 460.
    /// </summary>
    void SetPinPosition()
    {
        float ratio = totalHeartFilledImage.fillAmount;
        float pinX = -(704 / 2) + 704 * ratio;
        float textX = -460 + 1102 * ratio;
        textX = Mathf.Min(textX, 460);
        filledBarCirclePin.GetComponent<RectTransform>().anchoredPosition = new Vector2(pinX, filledBarCirclePin.GetComponent<RectTransform>().anchoredPosition.y);
        totalHeartText.GetComponent<RectTransform>().anchoredPosition = new Vector2(textX, totalHeartText.GetComponent<RectTransform>().anchoredPosition.y);
    }

    /// <summary>
    /// Counts how many leading limits the value meets and stops at the first one it misses. For
    /// example, with limits 30, 60 and 90, a value of 65 gives 2, 10 gives 0 and 95 gives 3.
    /// </summary>
    int GetPackageIndex(int value)
    {
        int levelIndex = 0;
        for (int i = 0; i < packageLimits.Length; i++)
        {
            if (value >= packageLimits[i])
            {
                levelIndex++;
                continue;
            }
            else
            {
                break;
            }
        }
        return levelIndex;
    }
}
