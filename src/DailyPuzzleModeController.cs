/*
 * Places a heart on one cell of the first unfinished word in the daily puzzle, keeps a running
 * heart total in PlayerPrefs and animates collected hearts toward a counter icon.
 * SetHeartToRandomWord reads the word blocks of the GameController on the same object, fetched in
 * Awake, and reuses a saved "HeartIndex" across sessions. AddHeart saves the total that
 * UpdateHeartCountText later reads back, while AnimateHeartIncrease flies a given heart object to
 * the wrapper icon and then hides it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DailyPuzzleModeController : MonoBehaviour
{
    public string wordThatHeartAttached;
    public GameObject backUpHeart;
    public int pickedCountHeart;
    public GameObject heartCountWrapperPivot;
    public GameObject heartIconInWrapper;
    public Text heartCountText;
    public int totalCountOfHeartCollected;
    private GameController gameController;

    void Awake()
    {
        gameController = GetComponent<GameController>();
    }
    void Start()
    {
        totalCountOfHeartCollected = PlayerPrefs.GetInt("HeartCount");
    }  
    public void SetHeartToRandomWord()
    {
        // Picks the first word block whose isDone is false; with none left the method returns
        // without placing a heart.
        bool isSet = false;
        WordBlock tempWordBlock = null;
        for (int i = 0; i < gameController.wordBlocks.Count; i++)
        {
            if (!gameController.wordBlocks[i].isDone)
            {
                tempWordBlock = gameController.wordBlocks[i];
                isSet = true;
                break;
            }
        }
        if (!isSet)
            return;

        wordThatHeartAttached = tempWordBlock.currentWord;
        int index = 0;
        // A saved index is reused only while it fits the block's cell list; for example a saved 5
        // with 4 cells is replaced by a fresh random draw in 0 to word length minus one, which is
        // saved.
        if (PlayerPrefs.HasKey("HeartIndex"))
        {
            index = PlayerPrefs.GetInt("HeartIndex", index);
            if (tempWordBlock.cellList.Count <= index)
            {
                index = Random.Range(0, tempWordBlock.currentWord.Length);
                PlayerPrefs.SetInt("HeartIndex", index);
            }
        }
        else
        {
            index = Random.Range(0, tempWordBlock.currentWord.Length);
            PlayerPrefs.SetInt("HeartIndex", index);
        }

        // Redraws until it hits a cell that is not fullFilled; indexes drawn here are not written
        // back to PlayerPrefs.
        while (tempWordBlock.cellList[index].GetComponent<CellObject>().fullFilled)
        {
            index = Random.Range(0, tempWordBlock.currentWord.Length);
        }

        tempWordBlock.cellList[index].GetComponent<CellObject>().isHeartAttached = true;

        // Clones the template under its parent, then moves it onto the chosen cell so a zero local
        // position centres it there, scaling up to 0.85 over one second with a bounce.
        GameObject _heart = Instantiate(backUpHeart, backUpHeart.transform.parent);
        _heart.transform.parent = tempWordBlock.cellList[index].transform;
        _heart.transform.DOScale(Vector3.one * 0.85f,1f).SetEase(Ease.OutBounce);
        _heart.transform.localPosition = Vector2.zero;
        _heart.SetActive(true);
    }

    public void AddHeart(int value)
    {
        totalCountOfHeartCollected += value;
        PlayerPrefs.SetInt("HeartCount", totalCountOfHeartCollected);
    }
    public void UpdateHeartCountText()
    {
        // Reads the saved value rather than the field, so the text shows whatever AddHeart last
        // stored.
        int temp = PlayerPrefs.GetInt("HeartCount");
        heartCountText.text = temp.ToString();
    }
    public void AnimateHeartIncrease(GameObject temp)
    {
        GameObject animatedHeart = temp;
        // Moved under the template's parent before the 0.4 second flight; on arrival the icon gets
        // a small punch and the heart is hidden unless it was already destroyed.
        animatedHeart.transform.parent = backUpHeart.transform.parent;
        animatedHeart.transform.DOMove(heartIconInWrapper.transform.position, .4f).SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                heartIconInWrapper.transform.DOPunchScale(Vector3.one * .1f, 1f, 10, 1);
                if (animatedHeart)
                {
                    animatedHeart.gameObject.SetActive(false);
                }
            });
    }

}
