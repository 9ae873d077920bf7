/*
 * Stacks weight objects into a pack and keeps a running total, which the BalanceController on the
 * main camera reads. AddExtraObject slides each object vertically toward the Down point. The first
 * nonzero object becomes mainObject and shows the total. Later objects stop marginDiameter above
 * it and fade out. A zero-valued object resets the total and shrinks mainObject away. Each tween's
 * completion refreshes the text and triggers a rebalance.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WeightPack : MonoBehaviour
{
    public Text weightText;
    public int totalWeight;
    public int distance;
    public Transform mainObject;
    public Transform referancePoint;
    public float marginDiameter;

    void Start()
    {
        referancePoint = transform.Find("Down");
    }

    public void AddExtraObject(Transform extraObject)
    {
        // Looked up again on every call, so adding an object still works before Start has run.
        referancePoint = transform.Find("Down");

        var innerValue = extraObject.GetComponent<WeightObject>().value;

        if (innerValue == 0)
        {           
            if (mainObject)
            {
                // With SetSpeedBased, the 1 is a speed in units per second rather than a duration.
                extraObject.DOLocalMoveY(referancePoint.localPosition.y + marginDiameter, 1).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
                {
                    totalWeight = 0;
                    SetPassive(extraObject);
                    mainObject.DOScale(Vector2.zero, .2f);
                    // Dropping the reference lets the next nonzero object become the new main
                    // object.
                    mainObject = null;
                    RefreshInnerWeightText();
                });
            }
            else
            {
                extraObject.DOLocalMoveY(referancePoint.localPosition.y, 1).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
                {
                    totalWeight = 0;
                    SetPassive(extraObject);
                    RefreshInnerWeightText();
                });
            }
        }
        else
        {
            if (mainObject)
            {
                extraObject.DOLocalMoveY(referancePoint.localPosition.y + marginDiameter, 1).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
                {
                    SetPassive(extraObject);
                    totalWeight += innerValue;
                    RefreshInnerWeightText();
                });
            }
            else
            {
                extraObject.DOLocalMoveY(referancePoint.localPosition.y, 1).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
                {
                    totalWeight += innerValue;
                    RefreshInnerWeightText();
                });
                // Assigned immediately rather than on completion, so an object added while this
                // tween runs already stacks above it; weightText then shows the total on this
                // object.
                mainObject = extraObject;
                weightText = mainObject.transform.Find("Text").GetComponent<Text>();
            }
        }
    }

    private void SetPassive(Transform extraObject)
    {
        extraObject.GetComponent<Image>().DOFade(0f, .4f);
        extraObject.Find("Text").GetComponent<Text>().DOFade(0f, .4f);
        extraObject.Find("Image").GetComponent<Image>().DOFade(0f, .4f);
    }

    private void RefreshInnerWeightText()
    {
        weightText.text = totalWeight.ToString();
        Recalculate();
    }

    public float GetTotalWeight()
    {
        // Weight times distance; for example, distance 3 with totalWeight 5 returns 15.
        return distance * totalWeight;
    }

    private void Recalculate()
    {
        Camera.main.GetComponent<BalanceController>().CalculateBalance();
    }
}
