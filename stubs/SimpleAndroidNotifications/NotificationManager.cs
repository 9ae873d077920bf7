// Stand-in for the Android local notification plug-in (a device). Here it keeps the scheduled notifications by id:
// SendCustom replaces the one with the same id, Cancel and CancelAll remove; each change is printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public enum NotificationIcon { Bell, Heart, Star }

	public class NotificationParams
	{
		public int Id;
		public TimeSpan Delay;
		public string Title;
		public string Message;
		public string Ticker;
		public bool Sound;
		public bool Vibrate;
		public bool Light;
		public NotificationIcon SmallIcon;
		public Color SmallIconColor;
		public string LargeIcon;
	}

	public static class NotificationManager
	{
		static readonly SortedDictionary<int, NotificationParams> scheduled = new SortedDictionary<int, NotificationParams>();

		// What the device would show later, by id.
		public static IReadOnlyDictionary<int, NotificationParams> Scheduled { get { return scheduled; } }

		public static void SendCustom(NotificationParams notification)
		{
			scheduled[notification.Id] = notification;
			Debug.Log("Notification " + notification.Id + " in " + notification.Delay.TotalHours + " h: " + notification.Message);
		}

		public static void Cancel(int id)
		{
			if (scheduled.Remove(id)) Debug.Log("Notification " + id + " cancelled");
		}

		public static void CancelAll()
		{
			scheduled.Clear();
			Debug.Log("Notifications cancelled");
		}
	}
}
