/*
 * Persistent sound-effect player with one AudioSource for ordinary clips and one for a rising pop
 * sequence. The first instance reads the Sound setting into isSoundActive,
 * ChangeSoundManagerStatus flips and saves it, and both play calls are dropped while it is false.
 */
using UnityEngine;


public enum AudioClips
{
    Click1,
    Click2, 
    Success,
    LevelComplete,
    Bam,
    Wrong,
    Splash,
    GemCollect,
    Reward,
    Timeout,
    Correct,
    BonusButton,
    RateUs,
    Win,
    GemCollect2,
    ClickUp,
    PieceGrab,
    EventShop,
    BonusOpen,
    BonusClose
}

public enum PopSoundClips
{
    Pop1,
    Pop2,
    Count
}
public class SoundManager : MonoBehaviour
{

    public AudioSource main;
    public AudioSource popAudioSource;

    public AudioClip[] sounds;
    public AudioClip[] popSounds;
    public int popSoundIndex = 0;

    public bool isSoundActive = false;
    public static SoundManager instance = null;

    void Awake()
    {
        //if not, set instance to this
        if (instance == null)
            instance = this;

        else
            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance.
            Destroy(gameObject);

        //Sets this to not be destroyed when reloading scene
        if (instance == this)
        {
            DontDestroyOnLoad(gameObject);
            // A missing key reads as 1 here, so effects are on until the player turns them off.
            int x = PlayerPrefs.GetInt("Sound", 1);
            if (x == 1)
            {
                isSoundActive = true;
            }
            else
            {
                isSoundActive = false;
            }

        }



    }

    public void PlayNormalSound(int soundId)
    {

        if (isSoundActive)
        {
            main.Stop();
            // Callers pass an AudioClips value cast to int, so the order of the sounds array must
            // match that enum.
            main.clip = sounds[soundId];
            main.Play();
        }

    }
    public void StopNormalSound()
    {
        main.Stop();
        main.clip = null;


    }
    public void ChangeSoundManagerStatus()
    {
        if (isSoundActive == false)
        {
            isSoundActive = true;
            PlayerPrefs.SetInt("Sound", 1);

        }
        else
        {
            isSoundActive = false;
            PlayerPrefs.SetInt("Sound", 0);
        }
    }
    public bool IsSoundActive()
    {
        return isSoundActive;
    }

    public void PlayPopSound()
    {
        if (isSoundActive)
        {
            popAudioSource.Stop();
             popAudioSource.clip = popSounds[0];
            // Each call raises the pitch by one seventh: index 0 plays at 1.0, index 1 at about
            // 1.14 and index 3 at about 1.43. Only popSounds[0] is played.
            popAudioSource.pitch = (1 + ((float)popSoundIndex / 7));
            popAudioSource.Play();

            popSoundIndex++;

            // The index wraps to 0 after popSounds.Length calls, so with two pop clips the pitch
            // alternates between 1.0 and about 1.14. ResetPopSound restarts the rise.
            if (popSoundIndex == popSounds.Length)
            {
                popSoundIndex = 0;
            }
        }
    }
    public void ResetPopSound()
    {
        popSoundIndex = 0;
    }
}
