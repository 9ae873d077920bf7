/*
 * Schedules and cancels local Android notifications for the word game through NotificationManager.
 * Each notification has a fixed id: 10 for the daily gift, 0 and 2 for return reminders, and 1 for
 * a hint that names an unsolved word. Each scheduler picks a localized message at random with
 * Random.Range and sends it. It skips sending when the "LanguageCode" preference (default "TR") is
 * "TR" and the delivery hour would fall between 02:00 and 05:59. DailyNotif and StartNotif cancel
 * their ids before that check, so a skipped notification also leaves no older one pending under
 * the same id.
 */
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public class NotificationExample : MonoBehaviour
    {
        public void DailyNotif()
        {
            // Cancel is wrapped so that any exception it throws does not stop the new notification
            // from being scheduled.
            try
            {
                NotificationManager.Cancel(10);
            }
            catch (Exception)
            {
            }

            // Both entries go through LeanLocalization. Random.Range with int bounds excludes the
            // upper bound, so index 0 or 1 is picked.
            String[] notificationTitles = { Lean.Localization.LeanLocalization.GetTranslationText("Daily gift has been renewed!"), Lean.Localization.LeanLocalization.GetTranslationText("The daily gift has been renewed!") };

            NotificationParams np = new NotificationParams
            {
                Id = 10,
                Delay = TimeSpan.FromHours(24),
                Title = "Word Universe",
                Message = notificationTitles[UnityEngine.Random.Range(0, notificationTitles.Length)].ToString(),
                Ticker = "Ticker",
                Sound = true,
                Vibrate = true,
                Light = true,
                SmallIcon = NotificationIcon.Heart,
                SmallIconColor = new Color(0, 0.5f, 0),
                LargeIcon = "app_icon"
            };

            // The quiet-hour test uses the local time the notification will arrive, not the
            // current time. Called at 03:30, it would arrive at 03:30 the next day, hour 3, so
            // with a "TR" code it is not sent.
            var notifDateHour = DateTime.Now.AddHours(24);
            if (notifDateHour.Hour > 1 && notifDateHour.Hour < 6 && PlayerPrefs.GetString("LanguageCode", "TR") == "TR")
            {
                Debug.Log("<color=red>Notification Cancelled</color>");
            }
            else
            {
                NotificationManager.SendCustom(np);
            }

        }

        public void StartNotif()
        {
            // Ids 0, 1 and 2 are cleared, which includes id 1, the one FirstCharNotification
            // schedules.
            for (int i = 0; i < 3; i++)
            {
                NotificationManager.Cancel(i);
            }

            Debug.Log("Start");

            String[] notificationTitles1 = { Lean.Localization.LeanLocalization.GetTranslationText("The words are waiting for you, go back..."), Lean.Localization.LeanLocalization.GetTranslationText("You will love these words very much..."), Lean.Localization.LeanLocalization.GetTranslationText("Come on! The words are waiting for you...") };
            NotificationParams np1 = new NotificationParams
            {
                Id = 0,
                Delay = TimeSpan.FromHours(24),
                Title = "Word Universe",
                Message = notificationTitles1[UnityEngine.Random.Range(0, notificationTitles1.Length)].ToString(),
                Ticker = "Ticker",
                Sound = true,
                Vibrate = true,
                Light = true,
                SmallIcon = NotificationIcon.Heart,
                SmallIconColor = new Color(0, 0.5f, 0),
                LargeIcon = "app_icon"
            };

            var notifDateHour = DateTime.Now.AddHours(24);
            if (notifDateHour.Hour > 1 && notifDateHour.Hour < 6 && PlayerPrefs.GetString("LanguageCode", "TR") == "TR")
            {
                Debug.Log("<color=red>Notification Cancelled</color>");
            }
            else
            {
                NotificationManager.SendCustom(np1);
            }


            String[] notificationTitles2 = { Lean.Localization.LeanLocalization.GetTranslationText("Keep dancing with words!"), Lean.Localization.LeanLocalization.GetTranslationText("Do you want to be the lord of the words?"), Lean.Localization.LeanLocalization.GetTranslationText("Words missed you so much!") };

            // 128 hours is five days and eight hours, so the delivery hour is eight hours later
            // than the current one.
            NotificationParams np2 = new NotificationParams
            {
                Id = 2,
                Delay = TimeSpan.FromHours(128),
                Title = "Word Universe",
                Message = notificationTitles2[UnityEngine.Random.Range(0, notificationTitles2.Length)],
                Ticker = "Ticker",
                Sound = true,
                Vibrate = true,
                Light = true,
                SmallIcon = NotificationIcon.Heart,
                SmallIconColor = new Color(0, 0.5f, 0),
                LargeIcon = "app_icon"
            };

            // Example: called at 19:00, delivery falls at 03:00, hour 3, so with a "TR" code this
            // reminder is dropped while id 0 may still be sent.
            notifDateHour = DateTime.Now.AddHours(128);
            if (notifDateHour.Hour > 1 && notifDateHour.Hour < 6 && PlayerPrefs.GetString("LanguageCode", "TR") == "TR")
            {
                Debug.Log("<color=red>Notification Cancelled</color>");
            }
            else
            {
                NotificationManager.SendCustom(np2);
            }
        }

        public void FirstCharNotification()
        {
            string selectedWord = string.Empty;
            string finalMessageLocalized = string.Empty;

            try
            {
                // Any exception from the lookup leaves selectedWord empty, and the generic
                // reminder text is used instead. This covers a missing WordGameCollection instance
                // and a saved level index out of range.
                selectedWord = WordGameCollection.instance.NotificationCopyWord();

            }
            catch
            {
                Debug.Log("Copy char not found");
            }

            String[] notificationTitles2 = { Lean.Localization.LeanLocalization.GetTranslationText("Keep dancing with words!"), Lean.Localization.LeanLocalization.GetTranslationText("Do you want to be the lord of the words?"), Lean.Localization.LeanLocalization.GetTranslationText("Words missed you so much!") };

            if (selectedWord != string.Empty)
            {
                // The localized template's '*' is replaced by the chosen word, so the hint shows
                // one answer in full.
                finalMessageLocalized = Lean.Localization.LeanLocalization.GetTranslationText("Here is a tip for you! One of the answers is '*'").Replace("*", selectedWord);
            }
            else
            {
                finalMessageLocalized = notificationTitles2[UnityEngine.Random.Range(0, notificationTitles2.Length)].ToString();
            }



            // No Cancel(1) runs before this one; StartNotif is where id 1 gets cleared.
            NotificationParams np2 = new NotificationParams
            {
                Id = 1,
                Delay = TimeSpan.FromHours(48),
                Title = "Word Universe",
                Message = finalMessageLocalized,
                Ticker = "Ticker",
                Sound = true,
                Vibrate = true,
                Light = true,
                SmallIcon = NotificationIcon.Heart,
                SmallIconColor = new Color(0, 0.5f, 0),
                LargeIcon = "app_icon"
            };

            var notifDateHour = DateTime.Now.AddHours(48);
            if (notifDateHour.Hour > 1 && notifDateHour.Hour < 6 && PlayerPrefs.GetString("LanguageCode", "TR") == "TR")
            {
                Debug.Log("<color=red>Notification Cancelled</color>");
            }
            else
            {
                NotificationManager.SendCustom(np2);
            }
        }

        public void CancelAll()
        {
            NotificationManager.CancelAll();
        }
    }
}
