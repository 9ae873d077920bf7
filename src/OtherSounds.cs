using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Order sets the indices into sounds; reordering changes which clip plays.
/// </summary>
public enum OtherSoundList
{
    PieceCorrect,
    PieceWrong,
    PieceMove,
    LevelComplete,
    LessTimer,
    PieceOpen,
    LevelFail
}
public class OtherSounds : MonoBehaviour
{

    public AudioClip[] sounds;
    public static bool isActive;

    /// <summary>
    /// Sound is enabled only after one second and only when Sound is 1; it is never turned off
    /// here.
    /// </summary>
    IEnumerator Start()
    {

        yield return new WaitForSeconds(1f);
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            isActive = true;
        }
    }

    public void PlaySound(int soundId)
    {
        if (isActive)
        {
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().clip = sounds[soundId];
            GetComponent<AudioSource>().Play();
        }
    }
}
