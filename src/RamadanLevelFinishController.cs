/*
 * Drives the end-of-level screen for a special puzzle series, which reads either the event word
 * list or the Ramadan word list depending on GameController.isEventModeActive. Init hides the
 * resume button and shows the stored puzzle index as a count and a bar fill. NextLevel animates
 * the bar to the new ratio, flags the series as finished when the index reaches the list size, and
 * grows the resume button back. Resume then either grants the completion reward and opens the
 * finish panel, or reloads the active scene.
 */
using Fabric.Answers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RamadanLevelFinishController : MonoBehaviour
{
    public Transform ramadanLevelGameFinishPanel;
    [Header("Level Finish")]
    public Transform[] inGameObjects;
    public Transform levelFinishSticker;
    public Image mask;

    public Transform setParentObject;
    public Button resumeButton;
    public Text innerLevels;
    public Image filledBar;
    public bool eventFinishFlag;

    void Awake()
    {

    }

    public void Init()
    {
        // The button is scaled to zero here so that it stays hidden until NextLevel scales it back
        // up.
        resumeButton.transform.DOKill();
        resumeButton.transform.localScale = Vector2.zero;

        // With no LevelSystem instance, no progress is written, and only the resume button is
        // reset.
        if (LevelSystem.instance)
        {
            if (GameController.isEventModeActive)
            {
                transform.Find("StageName").GetComponent<Text>().text = "BAYRAM ÖZEL";
                innerLevels.text = PlayerPrefs.GetInt("EventPuzzleIndex") + "/" + WordGameCollection.instance.eventWordListData.wordListObjects.Count;
                // The index is cast to float before dividing so the fill is a fraction: index 3 of
                // 12 gives 0.25 rather than integer 0.
                filledBar.fillAmount = (float)PlayerPrefs.GetInt("EventPuzzleIndex") / WordGameCollection.instance.eventWordListData.wordListObjects.Count;
                Debug.Log("Filled Bar: " + filledBar.fillAmount);

            }
            else
            {
                innerLevels.text = PlayerPrefs.GetInt("RamadanPuzzleIndex") + "/" + WordGameCollection.instance.ramadanWordListData.wordListObjects.Count;
                filledBar.fillAmount = (float)PlayerPrefs.GetInt("RamadanPuzzleIndex") / WordGameCollection.instance.ramadanWordListData.wordListObjects.Count;
                Debug.Log("Filled Bar: " + filledBar.fillAmount);

            }
        }
        Debug.Log("Init finished");
    }
    public void PrepareForLevelAnimation(float gemDelay = 0)
    {
        PrepareForLevelAnimation(inGameObjects, gemDelay);
    }
    public static void PrepareForLevelAnimation(Transform[] inGameObjects, float gemDelay)
    {
        for (int i = 0; i < inGameObjects.Length; i++)
        {
            inGameObjects[i].transform.DOKill();
            // The ShopButton and OtherWords objects are disabled and shrink after gemDelay, and
            // the OtherWords Counter child shrinks after a fixed half second. Every other object
            // shrinks at once.
            if (inGameObjects[i].name == "ShopButton" || inGameObjects[i].name == "OtherWords")
            {
                if (inGameObjects[i].name == "OtherWords")
                {
                    inGameObjects[i].transform.Find("Counter").DOScale(Vector2.zero, 0.5f).SetDelay(0.5f);
                }

                inGameObjects[i].GetComponent<Button>().interactable = false;
                inGameObjects[i].transform.DOScale(Vector2.zero, 0.5f).SetDelay(gemDelay);
            }
            else
            {
                inGameObjects[i].transform.DOScale(Vector2.zero, 0.5f);
            }

        }
    }
    public void NextLevel()
    {
        float progressBar = 0;
        if (GameController.isEventModeActive)
        {
            progressBar = (float)PlayerPrefs.GetInt("EventPuzzleIndex") / WordGameCollection.instance.eventWordListData.wordListObjects.Count;
        }
        else
        {
            progressBar = (float)PlayerPrefs.GetInt("RamadanPuzzleIndex") / WordGameCollection.instance.ramadanWordListData.wordListObjects.Count;
        }

        Debug.Log("Filled Bar New Ratio: " + progressBar);


        // The bar only grows. If the new ratio is not above the current fill, it fills to 1
        // instead: a fill of 0.5 with ratio 0.75 tweens to 0.75, while a ratio of 0.25 or 0.5
        // tweens to 1.
        if (progressBar > filledBar.fillAmount)
        {
            filledBar.DOFillAmount(progressBar, 1);
        }
        else
        {
            filledBar.DOFillAmount(1, 1);
        }
        if (GameController.isEventModeActive)
        {
            innerLevels.text = PlayerPrefs.GetInt("EventPuzzleIndex") + "/" + WordGameCollection.instance.eventWordListData.wordListObjects.Count;

            // The series counts as finished only when the stored index equals the list size
            // exactly, and this flag makes Resume grant the reward instead of loading a level.
            if (PlayerPrefs.GetInt("EventPuzzleIndex") == WordGameCollection.instance.eventWordListData.wordListObjects.Count)
            {
                Answers.LogCustom("Bayram özel bölümleri tamamlandı.");
                eventFinishFlag = true;
            }

        }
        else
        {
            innerLevels.text = PlayerPrefs.GetInt("RamadanPuzzleIndex") + "/" + WordGameCollection.instance.ramadanWordListData.wordListObjects.Count;
            if (PlayerPrefs.GetInt("RamadanPuzzleIndex") == WordGameCollection.instance.ramadanWordListData.wordListObjects.Count)
            {
                Answers.LogCustom("Ramazan özel bölümleri tamamlandı.");
                eventFinishFlag = true;
            }
        }
        // SetRelative adds 0.2 to the current scale and the two yoyo loops bring it back, which
        // gives the count a single pulse.
        innerLevels.transform.DOScale(Vector2.one * 0.2f, 0.5f).SetEase(Ease.OutBack).SetRelative().SetLoops(2, LoopType.Yoyo);

        resumeButton.transform.DOScale(Vector2.one, 1).SetEase(Ease.OutBack).SetDelay(1);
    }
    public void Slide()
    {
        Slide(levelFinishSticker);
    }
    public static void Slide(Transform levelFinishSticker)
    {
        levelFinishSticker.DOKill();

        string[] words = new string[] { "SÜPER!", "HARİKA!", "MUHTEŞEM!", "GÜZEL", "İŞTE BU!" };
        string[] wordsEn = new string[] { "SUPER!", "BEAUTIFUL!", "FANTASTIC!", "EXCELLENT!", "SPECTACULAR!" };

        // A missing LanguageCode counts as TR, and any other code picks from the English list.
        if (PlayerPrefs.GetString("LanguageCode", "TR") == "TR")
        {
            // The int overload of Random.Range excludes its upper bound, so every index from 0 to
            // Length - 1 can be picked.
            levelFinishSticker.transform.GetChild(0).GetComponent<Text>().text = words[Random.Range(0, words.Length)];
        }
        else
        {
            levelFinishSticker.transform.GetChild(0).GetComponent<Text>().text = wordsEn[Random.Range(0, wordsEn.Length)];
        }

        // The sticker starts at world x 10 with zero height. It slides to x 0 and grows from 0.3
        // seconds, shrinks from 1.2 seconds, and slides off toward x -10 from 1.5 seconds.
        levelFinishSticker.transform.position = Vector2.right * 10;
        levelFinishSticker.transform.localScale = new Vector2(levelFinishSticker.transform.localScale.x, 0);

        levelFinishSticker.DOMoveX(0, 0.5f).SetEase(Ease.Linear);
        levelFinishSticker.DOScaleY(levelFinishSticker.localScale.x, 0.5f).SetDelay(0.3f);

        levelFinishSticker.DOMoveX(-10, 0.5f).SetEase(Ease.Linear).SetDelay(1.5f);
        levelFinishSticker.DOScaleY(0, 0.5f).SetDelay(2f - 0.8f);

    }
    public void Resume()
    {
        if (eventFinishFlag)
        {
            // The reward of 250 is added directly to the stored GemCount.
            PlayerPrefs.SetInt("GemCount", PlayerPrefs.GetInt("GemCount") + 250);

            if (GameController.isEventModeActive)
            {
                // The event series shares this finish panel, so its completion text is edited in
                // place by replacing one word.
                Text text = ramadanLevelGameFinishPanel.Find("CompleteText").GetComponent<Text>();
                text.text = text.text.Replace("Ramazan", "Bayram");
            }
            // The panel opens by tweening its x scale to its y scale, while this screen collapses
            // to zero width.
            ramadanLevelGameFinishPanel.transform.DOScaleX(ramadanLevelGameFinishPanel.transform.localScale.y, 0.2f).SetEase(Ease.OutBack);


            if (SoundManager.instance)
            {
                SoundManager.instance.PlayNormalSound((int)AudioClips.Success);
            }
            transform.DOScaleX(0, 0.2f);

        }
        else
        {
            LoadNextLevel();
        }
    }

    public void LoadNextLevel()
    {
        // ObjectPool is told to clear its used objects before the active scene is reloaded, and
        // MainMenu does the same before loading Menu.
        ObjectPool.instance.ClearAllUsedObjects();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void MainMenu()
    {

        ObjectPool.instance.ClearAllUsedObjects();
        SceneManager.LoadScene("Menu");

    }
    public void Activate()
    {
        // This uses the same pattern as the panel, so a screen collapsed to zero width by Resume
        // opens again at its normal proportions.
        transform.DOScaleX(transform.localScale.y, 0.3f);
    }
}
