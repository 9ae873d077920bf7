/*
 * Shares a text through the Android share sheet and ignores further requests until the app has
 * focus again. ShareText starts the coroutine only when none is pending; the coroutine sets
 * isProcessing, builds the send intent outside the editor, then waits for the focus state that
 * OnApplicationFocus records before clearing the flag.
 */
using UnityEngine;
using System.Collections;

// Attach to GameObject to share your text
public class NativeTextShare : MonoBehaviour {

    /// <summary>
    /// Last focus state reported by Unity; the coroutine waits on it.
    /// </summary>
    bool isFocus = false;
    bool isProcessing = false;

    void OnApplicationFocus(bool focus)
    {
        isFocus = focus;
    }

    public void ShareText(string infoText)
    {
        if (!isProcessing)
            StartCoroutine(ShareTextInAndroid(infoText));
    }

    public IEnumerator ShareTextInAndroid(string infoText)
    {
        string shareSubject = "Word Universe";
        string shareMessage = infoText;
        isProcessing = true;
        // In the editor no intent is built, and the wait ends as soon as focus is true.
        if (!Application.isEditor)
        {
            //create intent and action to send
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), shareSubject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMessage);

            //call createChooser method of activity class
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            // The chooser lets the user pick the target app and shows a fixed title.
            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share your high score");
            currentActivity.Call("startActivity", chooser);
        }

        yield return new WaitUntil(() => isFocus);
        isProcessing = false;
    }
}
