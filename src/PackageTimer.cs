using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Countdown on the store's advantage offer, enabled while the store is shown. It writes the time
/// left until "AdvantagePackageExpireDate" into its Text and hides the offer (its parent) once the
/// time is up.
/// </summary>
public class PackageTimer : MonoBehaviour
{
    void Update()
    {
        if (!ShowTimeLeft(GetComponent<Text>()))
        {
            transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Writes the time left as hours:minutes:seconds, e.g. "47:59:58", and returns false once it
    /// is over (or no expiry date was saved). The date is parsed the way StoreController writes it.
    /// </summary>
    public static bool ShowTimeLeft(Text timerText)
    {
        TimeSpan timeLeft = TimeSpan.Zero;
        if (PlayerPrefs.HasKey("AdvantagePackageExpireDate"))
        {
            DateTime expireDate = Convert.ToDateTime(PlayerPrefs.GetString("AdvantagePackageExpireDate"));
            timeLeft = expireDate.Subtract(DateTime.Now);
        }
        if (timeLeft < TimeSpan.Zero)
        {
            timeLeft = TimeSpan.Zero;
        }

        timerText.text = string.Format("{0:00}:{1:00}:{2:00}", (int)timeLeft.TotalHours, timeLeft.Minutes, timeLeft.Seconds);
        return timeLeft > TimeSpan.Zero;
    }
}
