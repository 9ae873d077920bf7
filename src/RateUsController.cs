/*
 * Shows a star-rating prompt on this object's Canvas and acts on the chosen star count.
 * RateUsEvent opens it only while the static flag is unset and no rating is stored, and
 * SetRateUsPanel lights stars up to the choice. Rate records the rating, opens the store listing
 * for four or five stars and grants 100 gems.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RateUsController : MonoBehaviour
{
    public Transform rateUsPanel;
    public Transform stars;
    public Image mask;
    public int rateIndex = 0;
    public static bool rateUsFlag;
    void Awake()
    {

    }
    void Start()
    {
        // The prompt starts with five stars selected.
        SetRateUsPanel(5);
    }

    public void RateUsEvent()
    {
        if (!rateUsFlag && PlayerPrefs.GetInt("RateUs") == 0)
        {
            SetRateUsPanelState(true);
        }
    }
    public void SetRateUsPanel(int starIndex)
    {
        rateIndex = starIndex; //used in rate click 

        for (int i = 0; i < stars.childCount; i++)
        {
            // Stars are lit for indices below rateIndex: choosing 3 lights children 0, 1 and 2 and
            // clears the rest.
            if (i <= rateIndex - 1)
            {
                stars.GetChild(i).GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                stars.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
        }
    }
    public void SetRateUsPanelState(bool isActive)
    {
        if (isActive)
        {
            GetComponent<Canvas>().enabled = true;
            rateUsPanel.gameObject.SetActive(isActive);
            mask.DOKill();
            mask.DOFade(0.7f, 0.3f);
            mask.raycastTarget = true;
            rateUsPanel.DOScaleX(rateUsPanel.localScale.y, 0.15f);
        }
        else
        {
            mask.DOKill();
            mask.DOFade(0f, 0.2f);
            mask.raycastTarget = false;
            rateUsFlag = true; //remove it from rateus trigger list
            rateUsPanel.DOScaleX(0, 0.15f);

        }

    }

    public void Rate()
    {
        rateUsFlag = true;
        // Only 4 or 5 stars lead to the store, but every rating sets RateUs to 1, so RateUsEvent
        // stops opening the prompt.
        if (rateIndex > 3)
        {
            Fabric.Answers.Answers.LogCustom("Rate us clicked." + rateIndex);
            string url = "market://details?id=com.torvidex.worduniverse";

            Application.OpenURL(url);

            Fabric.Answers.Answers.LogCustom("Rate us clicked." + rateIndex);

        }
        PlayerPrefs.SetInt("RateUs", 1);
        SetRateUsPanelState(false);

        // The gem reward is given only in scenes whose main camera carries a GameController.
        if (Camera.main.GetComponent<GameController>())
        {
            Camera.main.GetComponent<GameController>().AddGem(100);
        }
    }
}
