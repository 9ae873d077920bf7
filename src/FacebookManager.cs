/*
 * Handles Facebook login for the menu. It initialises the Facebook SDK, shows a loading or error
 * overlay on facebookLoadingCanvas, and hands a successful login's access token to
 * FirebaseManager. Logout polls the SDK until it reports no session and then signs out of
 * Firebase. A stored FacebookLoginStatus of 1 keeps the login button disabled and labelled as
 * logged in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using DG.Tweening;
using UnityEngine.UI;
using Lean.Localization;
public class FacebookManager : MonoBehaviour
{

    public Canvas facebookLoadingCanvas;
    public bool animatorIsActive = false;
    void Awake()
    {
        // The SDK is initialised only once; on later loads the app is only reported as activated.
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }
        if (PlayerPrefs.GetInt("FacebookLoginStatus") == 1)
        {
            // Turns off the localization component on the button text so that the translated
            // "LOGGED IN" text set in Start stays in place.
            GameObject.Find("FacebookLogin").transform.Find("Text").GetComponent<LeanLocalizedText>().enabled = false;
        }
    }
    private void Start()
    {
        if (PlayerPrefs.GetInt("FacebookLoginStatus") == 1)
        {
            GameObject.Find("FacebookLogin").GetComponent<Button>().interactable = false;
            GameObject.Find("FacebookLogin").transform.Find("Text").GetComponent<Text>().text = LeanLocalization.GetTranslationText("LOGGED IN");
        }
    }
    /// <summary>
    /// Passing true shows the spinner at once. Passing false hides the canvas after a 3 second
    /// delay.
    /// </summary>
    public void SetLoadingPanelStatus(bool isActive = false)
    {
        if (isActive)
        {
            // The endless rotation tween is started only the first time; the flag stops repeat
            // calls from stacking tweens on the same object.
            if (!animatorIsActive)
            {
                animatorIsActive = true;
                facebookLoadingCanvas.transform.Find("LoadingAnimator").DORotate(Vector3.forward * 60, 0.2f).SetRelative().SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
            }
            facebookLoadingCanvas.transform.Find("LoadingAnimator").gameObject.SetActive(true);
            facebookLoadingCanvas.transform.Find("ErrorObject").gameObject.SetActive(false);
            facebookLoadingCanvas.enabled = true;
        }
        else
        {
            Invoke("SetLoadingPanelStatusWithDelay", 3);
        }
        if (PlayerPrefs.GetInt("FacebookLoginStatus") == 1)
        {
            GameObject.Find("FacebookLogin").GetComponent<Button>().interactable = false;
        }
    }
    public void SetLoadingPanelStatusWithDelay()
    {
        facebookLoadingCanvas.enabled = false;
    }
    /// <summary>
    /// Replaces the spinner with the error object and closes the overlay after 2 seconds.
    /// </summary>
    public void SetErrorPanel()
    {
        facebookLoadingCanvas.transform.Find("LoadingAnimator").gameObject.SetActive(false);
        facebookLoadingCanvas.transform.Find("ErrorObject").gameObject.SetActive(true);
        Invoke("CloseLoadingPanel", 2);
        facebookLoadingCanvas.enabled = true;
    }
    public void CloseLoadingPanel()
    {
        facebookLoadingCanvas.enabled = false;
    }

    public AccessToken accessToken;

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }
    void OnHideUnity(bool isGameShown)
    {
    }
    public void LogInFacebook()
    {
        SetLoadingPanelStatus(true);
        var perms = new List<string>() { "public_profile", "email" };
        FB.LogInWithReadPermissions(perms, AuthCallback);
    }
    public void LogOutFacebook()
    {
        FB.LogOut();
        StartCoroutine("CheckForSuccessfulLogout");
    }
    /// <summary>
    /// Checks every 0.1 seconds, each time starting a fresh coroutine, until the SDK reports logged
    /// out. Only then is the Firebase session signed out.
    /// </summary>
    IEnumerator CheckForSuccessfulLogout()
    {
        if (FB.IsLoggedIn)
        {
            yield return new WaitForSeconds(.1f);
            StartCoroutine("CheckForSuccessfulLogout");
        }
        else
        {
            FirebaseManager.instance.SignOut();
        }
    }

    void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            AccessToken aToken = AccessToken.CurrentAccessToken;
            // The Facebook token string is passed to FirebaseManager to sign in there.
            FirebaseManager.instance.LogInFirebase(aToken.TokenString);
            Fabric.Answers.Answers.LogCustom("Facebook ile giris yapti.");
            Debug.Log(aToken.UserId);
            foreach (string perm in aToken.Permissions)
            {
                Debug.Log(perm);
            }
        }
        else
        {
            // A cancelled or failed login shows the error overlay through the FacebookManager on
            // the main camera.
            Camera.main.GetComponent<FacebookManager>().SetErrorPanel();
            Debug.Log("User cancelled login");
        }
    }
}
