/*
 * Singleton of the generic base with no behaviour beyond the base Awake.
 */
using UnityEngine;

public class SoundAndMusic : Singleton<SoundAndMusic> 
{
    void Start()
    {
        
    }

    private void Update()
    {

    }
}
