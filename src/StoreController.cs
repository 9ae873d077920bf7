/*
 * Runs the store UI. It opens and closes the store, pro and advantage panels by scaling their X
 * axis and fading a shared mask that blocks clicks. It fills price labels from the
 * InAppPurchaseController product list and wires buy buttons to product indices. SetItemPrizes
 * pairs itemPrizes[i] with products[i] and then calls SetButtonEvents even when loading failed.
 * The advantage package expiry is kept in PlayerPrefs as a date string and only ever switches the
 * package on.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using TapticPlugin;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class StoreController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake. A later instance destroys only this component, not its
    /// GameObject.
    /// </summary>
    public static StoreController instance;

    public InAppPurchaseController inAppPurchaseController;
    public PackageTimer packageTimer;

    public Transform storePanel;
    public Transform proPanel;
    public Transform advantagePanel;
    public Image mask;

    public Button[] buyButtons;
    public Text[] itemPrizes;
    public Text subscribetionNote;

    public GameObject advantagePackage;
    public Button buyButtonAdvantagePackage;
    public Text itemPrizeAdvantagePackage;

    private string subscribetionPrize;
    public bool isInitialized;

    private Text proPrizeText;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            subscribetionNote.text = Lean.Localization.LeanLocalization.GetTranslationText("Pro Description");
        }
        else
        {
            Destroy(this);
        }

        inAppPurchaseController = GetComponent<InAppPurchaseController>();
    }

    public void ForceLocalization()
    {
        // Without a known price the note keeps its "*" placeholder, since replacing "*" with "*"
        // changes nothing.
        if (string.IsNullOrEmpty(subscribetionPrize))
        {
            subscribetionPrize = "*";
        }

        subscribetionNote.text = Lean.Localization.LeanLocalization.GetTranslationText("Pro Description");
        subscribetionNote.text = subscribetionNote.text.Replace("*", subscribetionPrize);
    }

    private void Start()
    {
        CheckAndActivateAdvantagePackage();
    }

    public void CheckAndActivateAdvantagePackage()
    {
        if (PlayerPrefs.HasKey("AdvantagePackageExpireDate"))
        {
            // The string written by DateTime.ToString in SetAdvantagePanelState is parsed back
            // here with the current culture. Only a positive remaining time activates the package,
            // and nothing here turns it off.
            DateTime expireDate = Convert.ToDateTime(PlayerPrefs.GetString("AdvantagePackageExpireDate"));
            TimeSpan ts = expireDate.Subtract(DateTime.Now);
            Debug.Log("Difference Seconds: " + ts.TotalSeconds);

            if (ts.TotalSeconds > 0)
            {
                advantagePackage.SetActive(true);
            }
        }
        
    }

    public void SetAdvantagePanelState(bool isActive)
    {
        if (isActive)
        {
            // Every opening restarts a two-day window counted from now.
            PlayerPrefs.SetString("AdvantagePackageExpireDate", DateTime.Now.AddDays(2).ToString());
            advantagePanel.Find("PackageTimerBasic").GetComponent<PackageTimerBasic>().isActive = true;
            TapticTilt(1);
            advantagePanel.DOKill();
            // Opening sets the X scale to the current Y scale, so a panel whose X is 0 grows back
            // to proportional size; closing scales X to 0. While at 0.5 alpha the mask catches
            // clicks behind the panel.
            advantagePanel.DOScaleX(advantagePanel.localScale.y, 0.15f);
            mask.GetComponent<Image>().raycastTarget = true;
            mask.GetComponent<Image>().DOKill();
            mask.GetComponent<Image>().DOFade(0.5f, 0.2f);

            CheckAndActivateAdvantagePackage();
        }
        else
        {
            TapticTilt(1);
            advantagePanel.DOKill();
            advantagePanel.DOScaleX(0f, 0.15f);
            mask.GetComponent<Image>().raycastTarget = false;
            mask.GetComponent<Image>().DOKill();
            mask.GetComponent<Image>().DOFade(0f, 0.2f);
        }
    }

    public void SetProPanelState(bool isActive)
    {
        if (isActive)
        {
            TapticTilt(1);
            // The store panel is hidden first, so the pro panel replaces it rather than stacking
            // on top of it.
            Hide();
            proPanel.DOKill();
            proPanel.DOScaleX(proPanel.localScale.y, 0.15f);
            mask.GetComponent<Image>().raycastTarget = true;
            mask.GetComponent<Image>().DOKill();
            mask.GetComponent<Image>().DOFade(0.5f, 0.2f);
        }
        else
        {
            TapticTilt(1);
            proPanel.DOKill();
            proPanel.DOScaleX(0f, 0.15f);
            mask.GetComponent<Image>().raycastTarget = false;
            mask.GetComponent<Image>().DOKill();
            mask.GetComponent<Image>().DOFade(0f, 0.2f);
        }
    }

    public void Show()
    {
        // The timer is enabled only while its parent is active, so a hidden package leaves its
        // timer untouched.
        if (packageTimer.transform.parent.gameObject.activeSelf)
        {
            packageTimer.enabled = true;
        }
        
        storePanel.transform.DOKill();
        storePanel.transform.DOScaleX(storePanel.transform.localScale.y, 0.15f);
        mask.GetComponent<Image>().raycastTarget = true;
        mask.GetComponent<Image>().DOKill();
        mask.GetComponent<Image>().DOFade(0.5f, 0.2f);
    }

    public void Hide()
    {
        if (packageTimer.transform.parent.gameObject.activeSelf)
        {
            packageTimer.enabled = false;
        }
        
        TapticTilt(1);
        storePanel.transform.DOKill();
        storePanel.transform.DOScaleX(0f, 0.15f);
        mask.GetComponent<Image>().raycastTarget = false;
        mask.GetComponent<Image>().DOKill();
        mask.GetComponent<Image>().DOFade(0f, 0.2f);
    }

    public void RefreshProPrizeText()
    {
        if (proPrizeText != null)
        {
            // Keeps the price before the first '/' and appends the newly translated period. For
            // example, "4.99 USD/Weekly" becomes "4.99 USD/" plus the current translation.
            proPrizeText.text = proPrizeText.text.Split('/')[0] + "/" + Lean.Localization.LeanLocalization.GetTranslationText("Weekly");
        }
    }

    public void SetItemPrizes()
    {
        try
        {
            List<Product> products = inAppPurchaseController.productList;

            if (InAppPurchaseController.instance.isInitialized)
            {
                Debug.Log("PAKET SAYISI: " + InAppPurchaseController.instance.productList.Count);

                for (int i = 0; i < itemPrizes.Length; i++)
                {

                    // Price label i is filled from product i, so itemPrizes must follow the
                    // product list order and be no longer than it; otherwise the exception is
                    // caught below.
                    itemPrizes[i].text = products[i].metadata.localizedPrice + " " + products[i].metadata.isoCurrencyCode;

                    if (itemPrizes[i].name == "ProPrize")
                    {
                        if (proPrizeText == null)
                        {
                            proPrizeText = itemPrizes[i];
                        }

                        itemPrizes[i].text += "/" + Lean.Localization.LeanLocalization.GetTranslationText("Weekly");
                        subscribetionPrize = products[i].metadata.localizedPrice + " " + products[i].metadata.isoCurrencyCode;
                        // The replace takes effect only while the note still contains "*".
                        // ForceLocalization reloads the placeholder text before substituting the
                        // price.
                        subscribetionNote.text = subscribetionNote.text.Replace("*", subscribetionPrize);
                    }
                }
                Debug.Log("SUCCESS");
            }
            else
            {
                Debug.Log("YÜKLENEMEDİ");
            }

            // This runs whether or not the purchase controller reported initialisation, and the
            // advantage label and button use product 7.
            int advantagePackageIndex = 7;
            itemPrizeAdvantagePackage.text = products[advantagePackageIndex].metadata.localizedPrice + " " + products[advantagePackageIndex].metadata.isoCurrencyCode;
            buyButtonAdvantagePackage.onClick.AddListener(() => { BuyClickEvent(buyButtonAdvantagePackage, advantagePackageIndex); });

            // Reached only when nothing threw. After a failure isInitialized stays false, but the
            // button events are still wired below.
            isInitialized = true;
        }
        catch (System.Exception)
        {
            Debug.Log("PAKET YÜKLEME HATASI");
        }

        SetButtonEvents();
    }

    public void SetButtonEvents()
    {
        for (int i = 0; i < buyButtons.Length; i++)
        {
            AddClickEvent(buyButtons[i], i);            
        }
    }

    public void AddClickEvent(Button b, int index)
    {
        // AddListener appends, so every call registers one more purchase listener on the button;
        // each listener captures the index it was given.
        b.onClick.AddListener(() => { BuyClickEvent(b, index); });
    }

    private void BuyClickEvent(Button b, int index)
    {
        TapticTilt(1);
        // The button index doubles as the product index passed to the purchase controller.
        inAppPurchaseController.BuyInAppProduct(index);
        Debug.Log("Click " + b.name + " Index: " + index);
    }

    public void TapticTilt(int index)
    {
        // index selects an ImpactFeedback member by its underlying value.
        TapticManager.Impact((ImpactFeedback)index);
    }
}
