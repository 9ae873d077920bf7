/*
 * Runs the splash scene: it fixes the frame rate at 60, keeps the screen awake and fades the logo
 * in over one second. It chooses a language when none is stored and loads Menu two seconds after
 * start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{
    public Image logo;
    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 60;

        logo.DOFade(1, 1);

        // Invoke calls LoadScene by name, so renaming that method would stop the move to Menu.
        Invoke("LoadScene", 2);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        SetLocalization();


    }
    void SetLocalization()
    {
        // A player with saved progress but no stored language is set to Turkish without checking
        // the device language.
        if (!PlayerPrefs.HasKey("LanguageCode") && PlayerPrefs.GetInt("LastSubmittedLevel") > 0)
        {
            PlayerPrefs.SetString("LanguageCode", "TR");
            PlayerPrefs.SetString("CultureInfoCode", "tr-TR");
            Lean.Localization.LeanLocalization.CurrentLanguage = "Turkish";
        }
        else if (!PlayerPrefs.HasKey("LanguageCode"))
        {

            //If We havent Selected a Language 
            if (Application.systemLanguage == SystemLanguage.Turkish)
            {
                PlayerPrefs.SetString("LanguageCode", "TR");
                PlayerPrefs.SetString("CultureInfoCode", "tr-TR");
                Lean.Localization.LeanLocalization.CurrentLanguage = "Turkish";

            }
            else
            {
                PlayerPrefs.SetString("LanguageCode", "EN");
                PlayerPrefs.SetString("CultureInfoCode", "en-US");
                Lean.Localization.LeanLocalization.CurrentLanguage = "English";

            }
            // localizationFlag is set only on this device-based branch, not for the
            // existing-player branch above or when a language is already stored.
            LocalizationController.localizationFlag = true;
        }
    }
    void LoadScene()
    {
        SceneManager.LoadScene("Menu");

    }
}
