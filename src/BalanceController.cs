/*
 * Runs a balance-beam round: a random queue of weights is drawn at start, the player drags each
 * weight onto a pack on the beam, and the beam tilts toward the heavier side. The round ends when
 * either end of the beam touches ground, or when the queue runs out and a countdown completes.
 * Update handles press, drag and release; the first collider hit in each press calls Slide, which
 * rotates the three preview slots and dims one counter icon. FixedUpdate turns the side totals
 * from CalculateBalance into tilt speed and ground checks. Weight values pass from weightList to
 * currentWeightList to the spawned weight object.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BalanceController : MonoBehaviour
{
    public Transform ballCounterParentObject;
    public GameObject ballCounterChildObject;

    public List<WeightPack> weightPacks;
    public Transform selectedWeightPack;
    public Transform referanceObject;
    public Transform balanceObject;
    public Transform nextBalls;
    public Transform activeWeightObject;
    public GameObject referanceWeightObject;
    Vector3 mousePos;

    public Transform finalTimerObject;
    public Image finalTimerFilledImage;
    public float finalTimerMax;
    float finalTimer;

    public bool finalFlag;
    public bool winFlag;

    public bool isFinished;
    public bool isEmpty;
    float totalWeight;
    float totalWeightRight;
    float totalWeightLeft;
    public LayerMask groundLayer;

    public Transform rightPoint;
    public Transform leftPoint;

    public float balancerMax;
    public RectTransform balancerDot;

    /// <summary>
    /// Cleared after each drop and set again by InputCheck 0.2 seconds later; while it is false,
    /// Update skips the mouse branch.
    /// </summary>
    bool inputIsActive;

    public int weightCount;

    /// <summary>
    /// Holds weights not yet shown in a preview slot; each one shown moves into currentWeightList,
    /// the queue that CreateNewWeightObject takes from at its head.
    /// </summary>
    public List<int> weightList;
    public List<int> currentWeightList;

    public int currentWeight;

    /// <summary>
    /// Sign of the tilt used by the dot indicator: 1 when the right side is heavier, -1 when the
    /// left is heavier, 0 when they are equal.
    /// </summary>
    private float powerDirection = 0f;


    void Start()
    {
        weightList = new List<int>();
        currentWeightList = new List<int>();
        // Must run before CreateNewWeightObject, which reads the currentWeightList that this fills
        // with the first two weights.
        CreateWeightList();
        inputIsActive = true;
        CreateNewWeightObject();
    }


    private void CreateWeightList()
    {
        for (int i = 0; i < weightCount; i++)
        {
            GameObject obj = Instantiate(ballCounterChildObject, ballCounterParentObject);
            obj.transform.localScale = Vector3.one;
            // Random.Range with ints excludes the upper bound, so 20 of 100 rolls give a zero
            // weight and the rest give 1 to 9.
            if (Random.Range(0, 100) < 20)
            {
                weightList.Add(0);
            }
            else
            {
                weightList.Add(Random.Range(1, 10));
            }
        }

        // Preview slot 1 shows the current weight and slot 2 the next one; a zero weight shows the
        // image child instead of a number. The two reads of weightList[0] need weightCount to be
        // at least two.
        Transform child = nextBalls.GetChild(1);

        if (weightList[0] == 0)
        {

            child.Find("Image").gameObject.SetActive(true);
            child.Find("Text").gameObject.SetActive(false);

        }
        else
        {

            child.Find("Image").gameObject.SetActive(false);
            child.Find("Text").gameObject.SetActive(true);
            child.Find("Text").GetComponent<Text>().text = weightList[0].ToString();

        }
        currentWeight = weightList[0];
        currentWeightList.Add(weightList[0]);
        weightList.RemoveAt(0);

        Transform child2 = nextBalls.GetChild(2);
        if (weightList[0] == 0)
        {

            child2.Find("Image").gameObject.SetActive(true);
            child2.Find("Text").gameObject.SetActive(false);

        }
        else
        {

            child2.Find("Image").gameObject.SetActive(false);
            child2.Find("Text").gameObject.SetActive(true);
            child2.Find("Text").GetComponent<Text>().text = weightList[0].ToString();

        }
        currentWeightList.Add(weightList[0]);
        weightList.RemoveAt(0);
    }

    /// <summary>
    /// Sums each pack's weight by side: packs with distance above zero count right, and packs at
    /// zero or less count left. totalWeight adds absolute values, so opposite signs do not cancel
    /// there. FixedUpdate reads the two side totals on every step.
    /// </summary>
    public void CalculateBalance()
    {
        Debug.Log("CalculateBalance");
        totalWeight = 0;
        totalWeightRight = 0;
        totalWeightLeft = 0;
        for (int i = 0; i < weightPacks.Count; i++)
        {
            totalWeight += Mathf.Abs(weightPacks[i].GetTotalWeight());
            if (weightPacks[i].distance > 0)
            {
                totalWeightRight += weightPacks[i].GetTotalWeight();
            }
            else
            {
                totalWeightLeft += weightPacks[i].GetTotalWeight();
            }
        }
    }

    /// <summary>
    /// Number of slides done so far; it is compared with weightCount to end the preview and to
    /// decide when the queue is empty.
    /// </summary>
    int count;
    private void Slide()
    {
        Transform firstObject = nextBalls.GetChild(0);
        Transform secondObject = nextBalls.GetChild(1);
        Transform thirdObject = nextBalls.GetChild(2);



        // On the first slide, slot 0 has never held a weight, so it is hidden at once instead of
        // animated.
        if (count == 0)
        {
            firstObject.localScale = Vector2.zero;
        }

        firstObject.DOKill();
        // Slot 0 shrinks, jumps left to x=-100 and, if weights remain, grows back holding the next
        // weight from weightList. The refill happens only when the 0.15 second tween ends, so
        // currentWeightList lags until then.
        firstObject.DOScale(Vector2.zero, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
        {

            firstObject.localPosition = Vector2.left * 100f;
            if (weightList.Count > 0)
            {
                firstObject.DOScale(Vector2.one * 0.8f, 0.3f);
                firstObject.GetComponent<Image>().DOFade(1f, 0.01f);
                if (weightList[0] == 0)
                {

                    firstObject.Find("Image").gameObject.SetActive(true);
                    firstObject.Find("Text").gameObject.SetActive(false);
                }
                else
                {
                    firstObject.Find("Image").gameObject.SetActive(false);
                    firstObject.Find("Text").gameObject.SetActive(true);
                    firstObject.Find("Text").GetComponent<Text>().text = weightList[0].ToString();
                }

                currentWeightList.Add(weightList[0]);
                weightList.RemoveAt(0);

            }
        });

        secondObject.DOKill();
        // The current slot moves right and fades to become the past slot, while the next slot
        // grows to full size in the middle.
        secondObject.DOScale(Vector2.one * 0.8f, 0.3f).SetEase(Ease.Linear);
        secondObject.DOLocalMoveX(100f, 0.3f).SetEase(Ease.Linear);
        secondObject.GetComponent<Image>().DOFade(0.2f, 0.2f);

        thirdObject.DOKill();
        thirdObject.DOScale(Vector2.one, 0.3f).SetEase(Ease.Linear);
        thirdObject.DOLocalMoveX(0, 0.3f).SetEase(Ease.Linear);

        // Moving slot 0 to the end renumbers the children, so on the next call the old middle slot
        // is index 0, the old right slot is 1 and the refilled slot is 2.
        firstObject.SetSiblingIndex(2);



        count++;
        if (count == weightCount)
        {
            firstObject.DOKill();
            firstObject.DOScale(Vector2.zero, 0.3f);

            secondObject.DOKill();
            secondObject.DOScale(Vector2.zero, 0.3f);

            thirdObject.DOKill();
            thirdObject.DOScale(Vector2.zero, 0.3f);
        }
        RefreshBallCounterObject();
    }

    private void RefreshBallCounterObject()
    {
        for (int i = 0; i < ballCounterParentObject.childCount; i++)
        {

            // Icons dim from the end, one per slide. With 5 icons and count 2, the children at
            // indices 0 to 2 stay white and those at 3 and 4 fade.
            if (ballCounterParentObject.childCount - i > count)
            {
                ballCounterParentObject.GetChild(i).GetComponent<Image>().color = Color.white;
            }
            else
            {
                ballCounterParentObject.GetChild(i).GetComponent<Image>().color = new Color(1, 1, 1, 0.3f);
            }
        }
    }

    void FixedUpdate()
    {

        if (!isFinished)
        {
            Vector3 direction = Vector3.zero;

            // Sides are compared by absolute value. Vector3.back tilts for the right side and
            // forward for the left; on a tie, direction stays zero.
            if (Mathf.Abs(totalWeightRight) > Mathf.Abs(totalWeightLeft))
            {
                powerDirection = 1f;
                direction = Vector3.back;
                Debug.Log("Forward");
            }
            else if (Mathf.Abs(totalWeightLeft) > Mathf.Abs(totalWeightRight))
            {
                powerDirection = -1f;
                direction = Vector3.forward;
                Debug.Log("Back");
            }
            else
            {
                powerDirection = 0f;
            }

            // Tilt speed in degrees per second is the absolute sum of both sides over 3, capped at
            // 10. With right 12 and left 3 it is 5; any absolute sum of 30 or more gives 10.
            float powerFactor = Mathf.Clamp(Mathf.Abs(totalWeightRight + totalWeightLeft) / 3, 0f, 10f);
            float speed = Mathf.Max(0f, (powerFactor));
            balanceObject.transform.Rotate(direction, Time.deltaTime * speed);
            // The beam keeps tilting and being checked for ground while the final countdown runs.
            CheckPoints();

            // The dot eases toward an offset that scales with speed and takes the heavier side's
            // sign; with balancerMax 200, speed 5 and the right side heavier, the target x is 100.
            balancerDot.anchoredPosition = Vector2.Lerp(balancerDot.anchoredPosition, new Vector2(balancerMax * (powerFactor / 10f) * powerDirection, 0), Time.deltaTime);
        }
    }

    public void GameOverEvents()
    {
    }

    /// <summary>
    /// Called once the last weight is dropped: starts the countdown at finalTimerMax, shows the
    /// timer and hides the preview and counter. Setting finalFlag switches Update to its countdown
    /// branch.
    /// </summary>
    public void FinalStateEvents()
    {
        finalFlag = true;
        finalTimer = finalTimerMax;
        finalTimerObject.transform.DOKill();
        finalTimerObject.transform.DOScale(Vector2.one, 1f).SetEase(Ease.OutBack);
        nextBalls.DOKill();
        nextBalls.transform.DOScale(Vector2.zero, 0.5f).SetEase(Ease.Linear);
        ballCounterParentObject.DOKill();
        ballCounterParentObject.transform.DOScale(Vector2.zero, 0.5f).SetEase(Ease.Linear);
    }
    public void GameWinEvents()
    {
        Debug.Log("GameWinEvents");
    }

    private void CheckPoints()
    {

        // A radius-1 circle at each end of the beam is tested against groundLayer. The left end is
        // tested only when the right end is clear, and either hit ends the round.
        Collider2D coll = Physics2D.OverlapCircle(rightPoint.position, 1f, groundLayer);

        if (coll)
        {
            GameOverEvents();
            isFinished = true;
        }
        else
        {
            coll = Physics2D.OverlapCircle(leftPoint.position, 1f, groundLayer);
            if (coll)
            {
                GameOverEvents();
                isFinished = true;
            }
        }
    }

    /// <summary>
    /// Pops the head of currentWeightList into a new weight under the object named Canvas; it
    /// starts at zero scale and grows when first placed on a pack. With an empty queue nothing
    /// changes, and activeWeightObject keeps its last value.
    /// </summary>
    public void CreateNewWeightObject()
    {
        if (currentWeightList.Count > 0)
        {
            GameObject obj = Instantiate(referanceWeightObject);
            obj.transform.SetParent(GameObject.Find("Canvas").transform);
            obj.transform.localScale = Vector2.zero;
            obj.GetComponent<WeightObject>().SetValue(currentWeightList[0]);
            activeWeightObject = obj.transform;
            currentWeightList.RemoveAt(0);
        }
    }

    void Update()
    {

        // Mouse handling runs only while input is on, weights remain, the beam has not touched
        // ground and no countdown is running.
        if (inputIsActive && !isEmpty && !isFinished && !finalFlag)
        {

            if (activeWeightObject)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    mousePos = Input.mousePosition;


                    RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(mousePos), Vector2.zero);
                    if (hit.collider != null)
                    {

                    }
                }
            }
            if (Input.GetMouseButton(0))
            {
                mousePos = Input.mousePosition;


                // A zero-length 2D ray at the cursor's world point returns the collider under the
                // cursor.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(mousePos), Vector2.zero);
                if (hit.collider != null)
                {
                    // selectedWeightPack is cleared on each release, so Slide runs once per press,
                    // on the first frame the cursor is over a collider.
                    if (!selectedWeightPack)
                    {
                        Slide();
                    }
                    selectedWeightPack = hit.transform;

                    // Dragging over another pack moves the weight to that pack's child named Top,
                    // levels it and scales it to referanceObject.
                    if (activeWeightObject.transform.parent != selectedWeightPack)
                    {
                        activeWeightObject.transform.SetParent(selectedWeightPack);
                        activeWeightObject.transform.localPosition = selectedWeightPack.transform.Find("Top").localPosition;
                        activeWeightObject.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;

                        activeWeightObject.DOScale(referanceObject.localScale, 0.3f);
                    }


                }

            }
            else if (Input.GetMouseButtonUp(0))
            {
                // Releasing over a pack hands the weight to that pack, spawns the next weight and
                // locks input. Once count has reached weightCount the queue is empty and the
                // countdown starts.
                if (selectedWeightPack && activeWeightObject)
                {
                    selectedWeightPack.GetComponent<WeightPack>().AddExtraObject(activeWeightObject);
                    CreateNewWeightObject();
                    selectedWeightPack = null;
                    if (count >= weightCount)
                    {
                        isEmpty = true;
                        FinalStateEvents();
                    }
                    inputIsActive = false;
                    // Invoke finds the method by its name string, so renaming InputCheck would
                    // leave input locked.
                    Invoke("InputCheck", 0.2f);
                }
            }
        }
        else if (finalFlag && !isFinished && !winFlag)
        {
            // The round is won when the countdown reaches zero before a ground hit ends it.
            finalTimer -= Time.deltaTime;
            if (finalTimer <= 0f)
            {
                finalFlag = false;
                winFlag = true;
                GameWinEvents();
            }

            // The fill shows the share of time left: with finalTimerMax 5 and 2 seconds left it is
            // 0.4.
            finalTimerFilledImage.fillAmount = finalTimer / finalTimerMax;
        }

    }

    void InputCheck()
    {
        inputIsActive = true;
    }
}
