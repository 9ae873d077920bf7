using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Countdown on the advantage panel; StoreController sets isActive when the panel opens, and it
/// stops by itself when the time is up.
/// </summary>
public class PackageTimerBasic : MonoBehaviour
{
    public bool isActive;

    void Update()
    {
        if (isActive)
        {
            isActive = PackageTimer.ShowTimeLeft(GetComponent<Text>());
        }
    }
}
