using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// End-of-level screen for the normal levels: the stage name and the progress of the current
/// package, which moves on once LevelSystem has counted the finished level.
/// </summary>
public class LevelFinishController : MonoBehaviour
{
    public Transform levelUpPanel;
    [Header("Level Finish")]
    public Transform[] inGameObjects;
    public Transform levelFinishSticker;
    public Image mask;

    public Button resumeButton;
    public Text innerLevels;
    public Image filledBar;

    private int packageIndex;
    private int packageSize;

    /// <summary>
    /// Hides the resume button and shows the package before the finished level is counted, e.g.
    /// 5 of a 20-level package gives "5/20" and a fill of 0.25.
    /// </summary>
    public void Init()
    {
        resumeButton.transform.DOKill();
        resumeButton.transform.localScale = Vector2.zero;

        if (LevelSystem.instance)
        {
            Offset levelData = LevelSystem.instance.levelData;
            packageIndex = levelData.packageIndex;
            packageSize = LevelSystem.instance.GetPackageSize(Mathf.Min(LevelSystem.instance.levelPackages.Length - 1, packageIndex));

            transform.Find("StageName").GetComponent<Text>().text = levelData.packageName;
            innerLevels.text = levelData.extraScore + "/" + packageSize;
            filledBar.fillAmount = levelData.ratio;
            Debug.Log("Filled Bar: " + filledBar.fillAmount);
        }
        Debug.Log("Init finished");
    }
    /// <summary>
    /// Shop and other-words buttons are disabled and shrink after gemDelay so they stay visible
    /// while gems fly; everything else shrinks at once.
    /// </summary>
    public void PrepareForLevelAnimation(float gemDelay = 0)
    {
        RamadanLevelFinishController.PrepareForLevelAnimation(inGameObjects, gemDelay);
    }
    /// <summary>
    /// Called after LevelSystem.RefreshLevelData: the bar moves to the new ratio, or fills up when
    /// the finished level completed the package (the new package starts lower).
    /// </summary>
    public void NextLevel()
    {
        if (LevelSystem.instance)
        {
            Offset levelData = LevelSystem.instance.levelData;
            bool isPackageCompleted = levelData.packageIndex != packageIndex;

            if (!isPackageCompleted && levelData.ratio > filledBar.fillAmount)
            {
                filledBar.DOFillAmount(levelData.ratio, 1);
            }
            else
            {
                filledBar.DOFillAmount(1, 1);
            }
            innerLevels.text = (isPackageCompleted ? packageSize : levelData.extraScore) + "/" + packageSize;

            // SetRelative with a Yoyo loop of 2 grows the text by 0.2 and returns it to its
            // starting scale.
            innerLevels.transform.DOScale(Vector2.one * 0.2f, 0.5f).SetEase(Ease.OutBack).SetRelative().SetLoops(2, LoopType.Yoyo);
        }

        resumeButton.transform.DOScale(Vector2.one, 1).SetEase(Ease.OutBack).SetDelay(1);
    }
    /// <summary>
    /// Shows a random praise word sliding in from the right, holding, then leaving to the left.
    /// </summary>
    public void Slide()
    {
        RamadanLevelFinishController.Slide(levelFinishSticker);
    }

    /// <summary>
    /// The next level is the Main scene again; past the last level CrosswordsAlgorithm shows the
    /// game finish panel. Used objects are cleared first so pooled items survive the reload.
    /// </summary>
    public void LoadNextLevel()
    {
        ObjectPool.instance.ClearAllUsedObjects();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void MainMenu()
    {
        ObjectPool.instance.ClearAllUsedObjects();
        SceneManager.LoadScene("Menu");
    }
}
