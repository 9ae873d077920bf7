/*
 * Plays one effect clip at a time on this object's AudioSource, gated by a static flag shared by
 * every instance and taken from the Sound setting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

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
    /// Sound follows the Sound setting, read one second after the start.
    /// </summary>
    IEnumerator Start()
    {

        // Until this delay passes, isActive keeps its previous value, which is false on first
        // launch, so effects requested in the first second are silent.
        yield return new WaitForSeconds(1f);
        isActive = PlayerPrefs.GetInt("Sound") == 1;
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
