/*
 * Holds per-cell state for one crossword square. Fill pops the first child up to full scale,
 * FadeOut fades that child's Text to transparent over one second, and Reset clears every flag and
 * link.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CellObject : MonoBehaviour
{
    public bool isFilled;
    public bool fullFilled;
    public string text;

    public WordBlock wordBlock;

    public Transform innerObject;

    public bool isHeartAttached;

    public void Fill(float duration = 1)
    {
        isFilled = true;
        // OutBack overshoots slightly before settling at scale 1.
        transform.GetChild(0).DOScale(new Vector2(1, 1), duration).SetEase(Ease.OutBack);
    }

    public void FadeOut()
    {
        transform.GetChild(0).GetComponent<Text>().DOFade(0, 1);
    }

    public void Reset()
    {
        isFilled = false;
        fullFilled=false;
        isHeartAttached = false;
        wordBlock = null;
        innerObject = null;
    }
}
