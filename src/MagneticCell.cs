/*
 * Models a charged cell whose signed value grows in magnitude over time and can be passed to
 * another cell piece by piece. FixedUpdate steps the value away from zero every timer seconds
 * while the cell is active, and AddValue refreshes the label and scale after each change. Transfer
 * pauses both cells and flies pool objects from this cell to the target. Each piece takes one unit
 * here when it starts and adds one there when it lands, and the last piece to land reactivates
 * both cells.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MagneticCell : MonoBehaviour
{
    public Transform cellPool;
    public bool isActive;
    public int value;
    public Text valueText;
    public Transform minusObjects;
    public Transform plusObjects;
    public float timer;
    private float timerLimit;
    void Start()
    {
        RefreshInnerText();

        // Both symbol groups spin endlessly around z; with SetSpeedBased, the 10 is read as a
        // speed rather than a duration.
        minusObjects.DORotate(Vector3.forward * 100f, 10f, RotateMode.Fast).SetRelative().SetLoops(-1, LoopType.Incremental).SetSpeedBased(true).SetEase(Ease.Linear);
        plusObjects.DORotate(Vector3.forward * 100f, 10f, RotateMode.Fast).SetRelative().SetLoops(-1, LoopType.Incremental).SetSpeedBased(true).SetEase(Ease.Linear);

        // The symbols follow the sign of value only once per second, starting after one second.
        InvokeRepeating("CheckSymbols", 1f, 1f);
    }

    private void CheckSymbols()
    {
        if (value > 0)
        {
            plusObjects.gameObject.SetActive(true);
            minusObjects.gameObject.SetActive(false);
        }
        else if (value < 0)
        {
            plusObjects.gameObject.SetActive(false);
            minusObjects.gameObject.SetActive(true);
        }
        else
        {
            plusObjects.gameObject.SetActive(false);
            minusObjects.gameObject.SetActive(false);
        }
    }

    public void AddValue(int extraValue)
    {
        value += extraValue;

        RefreshInnerText();
        SetLocalScale();
    }

    private void SetLocalScale()
    {
        transform.DOKill();
        // Scale grows by one hundredth per unit of charge, so a value of 50 or -50 gives 1.5.
        transform.DOScale(Vector2.one + Vector2.one * (Mathf.Abs(value) / 100f), 0.5f).SetEase(Ease.Linear);
    }

    public void RefreshInnerText()
    {
        if (value == 0)
        {
            valueText.text = "Nötr";
        }
        else
        {
            valueText.text = string.Empty + value;
        }
    }

    public void Transfer(Transform targetCell)
    {
        // Half the charge, truncated toward zero, is sent as single pieces. For example, 7 and -7
        // both send 3. With nothing to send, neither cell stops.
        int tempValue = (int)(value / 2f);
        tempValue = Mathf.Abs(tempValue);
        if (tempValue == 0)
            return;
        isActive = false;
        targetCell.GetComponent<MagneticCell>().isActive = false;

        for (int i = 0; i < tempValue; i++)
        {
            if (i == tempValue - 1)
            {
                CellTransfer(targetCell, i, true);
            }
            else
            {
                CellTransfer(targetCell, i);
            }
        }
    }

    private void CellTransfer(Transform targetCell, int index, bool lastObject = false)
    {
        // Each piece uses the pool's first child and then moves that child to the end. Consecutive
        // pieces therefore take different children while the pool has at least as many children as
        // pieces.
        Transform poolCell = cellPool.GetChild(0);
        poolCell.transform.position = transform.position;
        poolCell.transform.DOKill();
        if (lastObject)
        {
            // Pieces leave 0.1 seconds apart, so only the last one, whose flight ends last,
            // reactivates both cells.
            poolCell.transform.DOMove(targetCell.position, 1f).SetEase(Ease.Linear).SetDelay(0.1f * index).OnStart(() =>
            {
                ReduceCellCount();

            }).OnComplete(() =>
            {
                Debug.Log("Cips");
                isActive = true;
                targetCell.GetComponent<MagneticCell>().isActive = true;
                AddCellCountTargetCell(targetCell);

            });
        }
        else
        {
            poolCell.transform.DOMove(targetCell.position, 1f).SetEase(Ease.Linear).SetDelay(0.1f * index).OnStart(() =>
            {
                ReduceCellCount();

            }).OnComplete(() =>
            {
                AddCellCountTargetCell(targetCell);

            });
        }

        poolCell.transform.SetSiblingIndex(cellPool.childCount - 1);
    }

    /// <summary>
    /// The sign added to the target follows this cell's value when the piece lands; a value of zero
    /// sends -1.
    /// </summary>
    private void AddCellCountTargetCell(Transform targetCell)
    {
        if (value > 0)
        {
            targetCell.GetComponent<MagneticCell>().AddValue(1);
        }
        else
        {
            targetCell.GetComponent<MagneticCell>().AddValue(-1);
        }
    }

    /// <summary>
    /// Moves a positive value one step toward zero; a zero or negative value gets +1.
    /// </summary>
    private void ReduceCellCount()
    {
        if (value > 0)
        {
            AddValue(-1);
        }
        else
        {
            AddValue(1);
        }
    }

    private void FixedUpdate()
    {
        if (isActive)
        {
            timerLimit += Time.deltaTime;
            if (timerLimit >= timer)
            {
                // Timed growth alone stops at 100 in either direction, and a zero value stays
                // zero.
                if (Mathf.Abs(value) < 100)
                {
                    if (value > 0)
                    {
                        AddValue(1);
                    }
                    else if (value < 0)
                    {
                        AddValue(-1);
                    }
                }
                timerLimit = 0;
            }
        }
    }

}
