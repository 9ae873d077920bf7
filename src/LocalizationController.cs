/*
 * Drives a language-choice popup on a canvas and applies the choice through Lean Localization. In
 * Start, a static flag picks one of two paths. When it is set, the popup opens with a language
 * guessed from the system language: Turkish gives TR and anything else gives EN. Otherwise the
 * stored code is restored from PlayerPrefs and the canvas is hidden. SelectLanguage records a code
 * and its culture and disables the matching button. SetLanguage then saves the choice and, if it
 * differs from the stored one, reloads the active scene after the popup collapses.
 */
using System.Text;
using DG.Tweening;
using Lean.Localization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LocalizationController : MonoBehaviour
{
	// Variables-AWAKE//
	#region VARIABLES & REFERANCES >AWAKE
	public Image languageMask;
	public Transform languagePopup, languageButtons;

	public string activeLangCode, langCode, langCultureInfo;
	/// <summary>
	/// Static, so it survives the scene reload. When true, Start shows the popup and then clears
	/// the flag, so later loads restore the saved language instead.
	/// </summary>
	public static bool localizationFlag;

	#endregion>ENDREGION

	// Start-Update//
	#region >>>> START & AWAKE<<<< & UPDATE
	private void Awake()
	{
		gameObject.GetComponent<Canvas>().enabled = true;
	}

	private void Start()
	{
		Debug.Log("LangCode: " + PlayerPrefs.GetString("LanguageCode"));
		if (localizationFlag)
		{
			SetLanguagePopupState(true);
			if (Application.systemLanguage == SystemLanguage.Turkish)
			{
				activeLangCode = "TR";
				SelectLanguage("TR");
			}
			else
			{
				activeLangCode = "EN";
				SelectLanguage("EN");
			}
			localizationFlag = false;
		}
		else
		{
			// A missing key falls back to TR, the same default that SetLanguage compares against.
			activeLangCode = PlayerPrefs.GetString("LanguageCode", "TR");
			SelectLanguage(activeLangCode);
			SetLanguagePopupState(false);
			gameObject.GetComponent<Canvas>().enabled = false;
		}
		Debug.Log("LangCode: " + PlayerPrefs.GetString("LanguageCode"));
		// The popup's SelectLanguage button becomes interactable only after one second.
		Invoke("SubmitButtonInvokeDelay", 1f);
	}
	#endregion ENDREGION

	// FUNCTIONS//
	#region >>>>>>>>  F  U  N  C  T  I  O  N  S  <<<<<<<<
	private void SubmitButtonInvokeDelay()
	{
		languagePopup.Find("SelectLanguage").GetComponent<Button>().interactable = true;
	}

	// 1
	public void SetLanguagePopupState(bool isActive)
	{
		if (isActive)
		{
			gameObject.GetComponent<Canvas>().enabled = true;
			if (this.gameObject.activeSelf)
			{
				this.gameObject.SetActive(true);
			}
			languageMask.DOKill();
			languageMask.raycastTarget = true;
			languageMask.DOFade(0.8f, 0.5f);

			languagePopup.DOKill();
			// Scales X up to the current Y scale, so the popup opens from a collapsed width to a
			// uniform scale.
			languagePopup.DOScaleX(languagePopup.localScale.y, 0.3f);
		}
		else
		{
			languageMask.DOKill();
			languageMask.raycastTarget = false;
			languageMask.DOFade(0f, 0.3f);

			languagePopup.DOKill();
			languagePopup.DOScaleX(0f, 0.2f);
		}
	}

	// 2
	public void SelectLanguage(string _langCode)
	{
		// A code other than TR or EN leaves langCode, the culture and the current language
		// unchanged, but the buttons are still refreshed.
		switch (_langCode)
		{
			case "TR":
				langCode = _langCode;
				langCultureInfo = "tr-TR";
				LeanLocalization.CurrentLanguage = "Turkish";
				break;
			case "EN":
				langCode = _langCode;
				langCultureInfo = "en-US";
				LeanLocalization.CurrentLanguage = "English";
				break;
		}
		SetLanguageFlagButtonsState();
	}

	// 2.1
	public void SetLanguageFlagButtonsState()
	{
		int _childCount = languageButtons.childCount;
		for (int _a = 0; _a < _childCount; _a++)
		{
			// Buttons are matched by child name, so while EN is selected the child named "EN" is
			// disabled and every other child is enabled.
			if (languageButtons.GetChild(_a).name == langCode)
			{
				languageButtons.GetChild(_a).GetComponent<Button>().interactable = false;
			}
			else
			{
				languageButtons.GetChild(_a).GetComponent<Button>().interactable = true;
			}

		}
	}

	// 3
	public void SetLanguage()
	{
		// Example: stored TR and langCode EN. The popup collapses over 0.2s, the restart is queued
		// for that same delay, and the new code and culture are saved in this frame before it
		// runs.
		if (langCode != PlayerPrefs.GetString("LanguageCode", "TR"))
		{
			languagePopup.DOKill();
			languagePopup.DOScaleX(0f, 0.2f);
			Invoke("ChangeCurrentLanguageWithRestart", 0.2f);
			if (GameObject.Find("StorePanel") && GameObject.Find("StorePanel").GetComponent<StoreController>())
			{
				GameObject.Find("StorePanel").GetComponent<StoreController>().RefreshProPrizeText();
			}
			PlayerPrefs.SetString("LanguageCode", langCode);
			PlayerPrefs.SetString("CultureInfoCode", langCultureInfo);
		}
		else
		{
			// The same language as stored, or the default TR with no key, only writes the keys if
			// none exist, then closes the popup.
			if (!PlayerPrefs.HasKey("LanguageCode"))
			{
				PlayerPrefs.SetString("LanguageCode", langCode);
				PlayerPrefs.SetString("CultureInfoCode", langCultureInfo);
			}
			SetLanguagePopupState(false);
		}
	}

	// 3.1
	public void ChangeCurrentLanguageWithRestart()
	{
		DestroyImmediate(GameObject.Find("LevelSystem"));
		DestroyImmediate(GameObject.Find("WordGameCollection"));

		if (GameObject.Find("StorePanel"))
		{
			GameObject.Find("StorePanel").GetComponent<StoreController>().ForceLocalization();
		}

		// Notifications are cancelled only when S&M has a MusicManager child.
		if (GameObject.Find("S&M") && GameObject.Find("S&M").transform.Find("MusicManager"))
		{
			GameObject.Find("S&M").transform.Find("MusicManager").GetComponent<MusicManager>().CancelAllLocalNotifications();
		}
		// Reset the scene.
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}
	#endregion ENDREGION
}
