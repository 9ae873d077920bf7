/*
 * Plays background music on this object's AudioSource and handles reminders and push messaging
 * around level progress. Awake and Start check the same PlayerPrefs gate (a Reset key, ten or more
 * submitted levels, or NotifFlag equal to 1) against the level count of WordGameCollection. While
 * levels remain, Awake hooks Firebase messaging events and Start asks NotificationExample to start
 * its notifications. Otherwise Start cancels reminders 0 to 2. Start then applies the Music
 * setting, and each pause reruns the gate before cancelling reminder 1 and calling
 * NotificationExample.FirstCharNotification.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System;
using Firebase.Messaging;
using Assets.SimpleAndroidNotifications;
using UnityEngine.Networking;

public class MusicManager : MonoBehaviour

{

    public AudioClip[] musics;
    public bool isMusicActive;
    public bool fadeOutFlag = false;
    public float volume;
    bool firebaseFlag = false;

    void Awake()
    {
        
        // Example: with no Reset key, NotifFlag 0 and LastSubmittedLevel 4, the block is skipped;
        // at level 10 it goes on to the level-count check.
        if(PlayerPrefs.HasKey("Reset") || PlayerPrefs.GetInt("LastSubmittedLevel") >=10 || PlayerPrefs.GetInt("NotifFlag") == 1)
        {
            // The null checks keep this from throwing when no collection instance or word list
            // exists, and in that case Firebase is not hooked.
            if(WordGameCollection.instance != null && WordGameCollection.instance.wordListData != null && PlayerPrefs.GetInt("LastSubmittedLevel") < WordGameCollection.instance.wordListData.wordListObjects.Count)
            {
                FirebaseStart();
            }
            
        }
    }
    void Start()
    {

        // As in Awake, the reminders are left as they are while the collection or its data is
        // missing.
        if ((PlayerPrefs.HasKey("Reset") || PlayerPrefs.GetInt("LastSubmittedLevel") >= 10 || PlayerPrefs.GetInt("NotifFlag") == 1) && WordGameCollection.instance != null && WordGameCollection.instance.wordListData != null)
        {
            if (PlayerPrefs.GetInt("LastSubmittedLevel") < WordGameCollection.instance.wordListData.wordListObjects.Count)
            {
                StartNotif();
                gameObject.GetComponent<NotificationExample>().StartNotif();
            }
            
            else
            {
                try
                {
                    // Ids 0, 1 and 2 are cancelled one by one, and a plugin error is swallowed so
                    // that CheckMusicState below still runs.
                    for(int i = 0; i < 3; i++)
                        NotificationManager.Cancel(i);
                    
                }
                catch (Exception)
                {

                }
            }

        }
      

        CheckMusicState();
    }

    public void CancelAllLocalNotifications()
    {
        NotificationManager.CancelAll();
    }
    public void StartNotif()
    {
    }
    public void FirebaseStart()
    {
        // The flag stops repeated calls from adding each handler again, and because it is set
        // before subscribing, a call that throws is not retried.
        if (!firebaseFlag)
        {
            Debug.Log("Set FirebaseStart");
            try
            {
                firebaseFlag = true;
                Firebase.Messaging.FirebaseMessaging.TokenReceived += OnTokenReceived;
                Firebase.Messaging.FirebaseMessaging.MessageReceived += OnMessageReceived;
            }
            catch (Exception)
            {

            }
           
        }
    }
    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        Debug.Log("Received Registration Token");
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        Debug.Log("Received a new message from: " + e.Message.From);

    }
    public void CheckMusicState()
    {

        Debug.Log("CheckMusic State : " + PlayerPrefs.GetInt("Music"));
        // Music is on only when the stored value is exactly 1, and a missing key reads as 0, so
        // music stays off until the setting has been saved.
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            isMusicActive = true;
            if (!GetComponent<AudioSource>().isPlaying)
            {
                // No track starts in the Splash scene, but isMusicActive is still set, so a later
                // CheckMusicState or PlaySound can start one.
                if (SceneManager.GetActiveScene().name != "Splash")
                {
                    PlaySound(0);
                }
            }
            Debug.Log("Music Play");
        }
        else
        {
            isMusicActive = false;
            if (GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Stop();
            }
            Debug.Log("Music Stop");
        }
    }
    public void CheckFadeFlag()
    {
        // Outside Menu the volume tweens from its current level down to 0.2 over 1.5 seconds, and
        // in Menu it tweens up to 0.7. The public volume field carries each step and OnUpdate
        // copies it to the AudioSource.
        if (Application.loadedLevelName != "Menu")
        {
            fadeOutFlag = true;
            float startVolume = GetComponent<AudioSource>().volume;
            DOTween.To(x => volume = x, startVolume, 0.2f, 1.5f).OnUpdate(() =>
            {
                GetComponent<AudioSource>().volume = volume;
            });

        }
        else
        {

            fadeOutFlag = false;
            float startVolume = GetComponent<AudioSource>().volume;
            DOTween.To(x => volume = x, startVolume, 0.7f, 1.5f).OnUpdate(() =>
            {
                GetComponent<AudioSource>().volume = volume;
            });
        }
    }
    public void PlaySound(int soundId)
    {
        // Requests are dropped while music is off, and soundId indexes musics directly, so it must
        // lie within the array.
        if (isMusicActive)
        {
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().clip = musics[soundId];
            GetComponent<AudioSource>().Play();
        }
    }

    void FirstCharNotification()
    {
        Debug.Log("APP Pause");
        // Only while levels remain, as in Start, which cancels the reminders once none is left.
        if ((PlayerPrefs.HasKey("Reset") || PlayerPrefs.GetInt("LastSubmittedLevel") >= 10 || PlayerPrefs.GetInt("NotifFlag") == 1) && WordGameCollection.instance != null && PlayerPrefs.GetInt("LastSubmittedLevel") < WordGameCollection.instance.wordListData.wordListObjects.Count)
        {
            try
            {
                // Reminder 1 is cancelled before NotificationExample.FirstCharNotification runs,
                // and plugin errors are ignored so that the call still happens.
                NotificationManager.Cancel(1);
                
            }
            catch (Exception)
            {
            }
             gameObject.GetComponent<NotificationExample>().FirstCharNotification();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Only the move into pause triggers this, and resuming does nothing here.
        if (pauseStatus)
        {
            FirstCharNotification();
            
        }
    }
    
}
