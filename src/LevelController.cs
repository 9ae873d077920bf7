/*
 * Builds the level-select menu from saved progress. It flattens the LevelSystem's package sizes
 * into packageLimits and converts the saved LastSubmittedLevel score into a position through
 * UserLevelCalculator. It then marks every level button as completed, current or locked. Completed
 * buttons open an info view, the current one loads the Main scene, and packages with no reachable
 * button are greyed out. Start runs Init, which has to build packageLimits before the calculator
 * and SetPackages use it.
 */
using Lean.Localization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Result of UserLevelCalculator: how many buttons are fully completed, the score inside the
/// current one, and that score as a fraction of its size.
/// </summary>
[System.Serializable]
public class Offset
{
    public int packageIndex;
    public int extraScore;
    public float ratio;
    public string packageName;
}
public class LevelController : MonoBehaviour
{
    public Transform packageParent;
    public List<Transform> levelButtons;
    public List<Transform> unlockedPackages;
    public int[] packageLimits;
    public int lastSubmittedLevel;
    public Offset levelData;
    public Sprite categoryPassiveButton;
    public Sprite searchIcon;
    public Sprite playIcon;
    public Sprite lockIcon;
    public Sprite arrowPassiveImage;
    public Sprite linePassiveImage;
    void Start()
    {

        Init();
    }
    void Init()
    {
        levelButtons = new List<Transform>();
        unlockedPackages = new List<Transform>();
        Debug.Log("Last Submitted Level Index: " + PlayerPrefs.GetInt("LastSubmittedLevel"));
        GetPackageLimits();
        levelData = UserLevelCalculator(PlayerPrefs.GetInt("LastSubmittedLevel"));
        SetPackages();

    }
    /// <summary>
    /// Concatenates every package's innerLevels, in order, into one array, so that index i lines up
    /// with the i-th level button gathered in SetPackages.
    /// </summary>
    public void GetPackageLimits()
    {
        int totalPackageCount = 0;
        LevelSystem levelSys = GameObject.Find("LevelSystem").GetComponent<LevelSystem>();
        for (int i = 0; i < levelSys.levelPackages.Length; i++)
        {
            LevelPackage package = levelSys.levelPackages[i];
            totalPackageCount += package.innerLevels.Length;
        }
        Debug.Log("Package Count: " + totalPackageCount);
        packageLimits = new int[totalPackageCount];
        int counter = 0;
        for (int i = 0; i < levelSys.levelPackages.Length; i++)
        {
            LevelPackage package = levelSys.levelPackages[i];
            for (int j = 0; j < package.innerLevels.Length; j++)
            {
                packageLimits[counter] = package.innerLevels[j];
                counter++;
            }
        }
    }
    void SetPackages()
    {

        // Collects the level buttons in hierarchy order, package by package, and resets each
        // package header to zero completed.
        for (int i = 0; i < packageParent.childCount; i++)
        {
            Transform packageItem = packageParent.GetChild(i);
            Transform innerParent = packageItem.Find("Inner");
            packageParent.GetChild(i).Find("PackageButton/SubLevels").GetComponent<Text>().text = LeanLocalization.GetTranslationText("Level") + " - 0/" + innerParent.childCount;
            for (int j = 0; j < innerParent.childCount; j++)
            {
                innerParent.GetChild(j).Find("LevelIndex").GetComponent<Text>().text = LeanLocalization.GetTranslationText("Level") + " - " + (j + 1);
                levelButtons.Add(innerParent.GetChild(j));
            }
        }
        for (int i = 0; i < levelButtons.Count; i++)
        {
            // Buttons without a matching limit show a fixed size of 16.
            if (i >= packageLimits.Length)
            {
                levelButtons[i].Find("CompletedLevels").GetComponent<Text>().text = "0/" + 16;
            }
            else
            {
                levelButtons[i].Find("CompletedLevels").GetComponent<Text>().text = "0/" + packageLimits[i];
            }
        }
        for (int i = 0; i < packageLimits.Length; i++)
        {
            if (levelData.packageIndex > i)
            {
                levelButtons[i].Find("CompletedLevels").GetComponent<Text>().text = packageLimits[i] + "/" + packageLimits[i];
            }
            else if (levelData.packageIndex == i)
            {
                levelButtons[i].Find("CompletedLevels").GetComponent<Text>().text = levelData.extraScore + "/" + packageLimits[i];
            }
        }
        bool isPackagesFinished = false;
        // If the current index is at or past the popupDatas count, no button is treated as
        // playable and locked packages show their "Soon" marker.
        if (levelData.packageIndex >= LevelSystem.instance.popupDatas.Length)
        {
            isPackagesFinished = true;
        }
        for (int i = 0; i < levelButtons.Count; i++)
        {
            if (i < levelData.packageIndex)
            {
                if (!unlockedPackages.Contains(levelButtons[i].parent.parent))
                {
                    unlockedPackages.Add(levelButtons[i].parent.parent);
                }
                // The "Completed" name is what the counting loop at the end of this method looks
                // for.
                levelButtons[i].name = "Completed";
                levelButtons[i].Find("Button").GetComponent<Image>().sprite = searchIcon;
                levelButtons[i].Find("Button").GetComponent<Button>().interactable = true;
                // The click handler gets the cumulative score at the start of this button and the
                // button index itself.
                SetLevelButtonClick(levelButtons[i].Find("Button").GetComponent<Button>(), i);
            }
            else if (i == levelData.packageIndex && !isPackagesFinished)
            {
                if (!unlockedPackages.Contains(levelButtons[i].parent.parent))
                {
                    unlockedPackages.Add(levelButtons[i].parent.parent);
                }
                levelButtons[i].Find("Button").GetComponent<Image>().sprite = playIcon;
                levelButtons[i].Find("Button").GetComponent<Button>().interactable = true;
                levelButtons[i].Find("Button").GetComponent<Button>().onClick.AddListener(delegate { OpenLastSubmittedLevel(); });
            }
            else
            {
                // Buttons are visited in order, so a package that already contains a completed or
                // current button is in unlockedPackages and keeps its active title. The title's
                // look is changed only for packages with no reachable button, using the package
                // item's first child.
                if (!unlockedPackages.Contains(levelButtons[i].parent.parent))
                {
                    Transform packageTitle = levelButtons[i].parent.parent.GetChild(0);
                    packageTitle.Find("Line").GetComponent<Image>().sprite = linePassiveImage;
                    packageTitle.Find("Arrow").GetComponent<Image>().sprite = arrowPassiveImage;
                    packageTitle.Find("Title").GetComponent<Text>().color = new Color(0.6f, 0.6f, 0.6f, 1);
                    packageTitle.GetComponent<Image>().sprite = categoryPassiveButton;
                    packageTitle.GetComponent<Button>().interactable = false;
                    if (isPackagesFinished)
                    {
                        packageTitle.Find("Soon").gameObject.SetActive(true);
                    }
                }

                levelButtons[i].Find("Button").GetComponent<Button>().interactable = false;
            }
        }
        for (int i = 0; i < unlockedPackages.Count; i++)
        {
            unlockedPackages[i].Find("PackageButton").GetComponent<Button>().interactable = true;
            Transform innerObj = unlockedPackages[i].Find("Inner");
            int finishedPartsCount = 0;
            // Counts only the unbroken run of completed buttons from the start of the package.
            for (int j = 0; j < innerObj.childCount; j++)
            {
                if (innerObj.GetChild(j).name == "Completed")
                {
                    finishedPartsCount += 1;
                }
                else
                {
                    break;
                }
            }
            unlockedPackages[i].Find("PackageButton/SubLevels").GetComponent<Text>().text = LeanLocalization.GetTranslationText("Level") + " - " + finishedPartsCount + "/" + innerObj.childCount;
        }
    }
    /// <summary>
    /// Sums the limits before the given index, which is the score needed to reach that button. For
    /// example, with limits 10, 12 and 16, index 2 gives 22.
    /// </summary>
    int GetLevelButtonIndex(int _index)
    {
        int lastButtonIndex = 0;
        for (int i = 0; i < _index; i++)
        {
            lastButtonIndex += packageLimits[i];
        }
        return lastButtonIndex;
    }
    void SetLevelButtonClick(Button b, int levelIndex)
    {
        b.onClick.AddListener(delegate { ClickEvent(GetLevelButtonIndex(levelIndex), levelIndex); });
    }
    void ClickEvent(int levelIndex, int packageIndex)
    {
        Debug.Log("Scene Index: " + levelIndex + " Package Index: " + packageIndex);
        Camera.main.GetComponent<MenuController>().TapticTilt(1);
        Camera.main.GetComponent<MenuController>().ShowInfo(packageIndex);
    }
    void OpenLastSubmittedLevel()
    {
        // Clears the daily puzzle, Ramadan and event flags on GameController before the Main scene
        // loads.
        GameController.isDailyPuzzleModeActive = false;
        GameController.isRamadanModeActive = false;
        GameController.isEventModeActive = false;
        Camera.main.GetComponent<MenuController>().TapticTilt(1);
        SceneManager.LoadScene("Main");
        Debug.Log("Open Submitted Level!");
    }
    /// <summary>
    /// Walks cumulative limits to place a total score. With limits 10, 12 and 16 and a score of 25,
    /// the first two are passed, so packageIndex is 2, extraScore is 3 and ratio is 3/16 = 0.1875.
    /// A score at or above the full sum leaves packageIndex at the array length with extraScore and
    /// ratio at 0.
    /// </summary>
    Offset UserLevelCalculator(int fullScore)
    {
        int levelIndex = 0;
        int increaserSum = 0;
        int removeTotal = 0;
        Offset lvlOffset = new Offset();
        for (int i = 0; i < packageLimits.Length; i++)
        {
            increaserSum += packageLimits[i];
            if (fullScore >= increaserSum)
            {
                levelIndex++;
                removeTotal += packageLimits[i];
            }
            else
            {
                lvlOffset.extraScore = fullScore - removeTotal;
                lvlOffset.ratio = lvlOffset.extraScore / (float)packageLimits[i];
                break;
            }
        }
        lvlOffset.packageIndex = levelIndex;
        return lvlOffset;
    }
}
