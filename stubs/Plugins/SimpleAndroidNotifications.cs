// Stand-in for the Simple Android Notifications plug-in: scheduled reminders are kept in a list instead of the system's alarm queue.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public enum NotificationIcon { Bell }

	public class NotificationParams
	{
		public int Id;
		public TimeSpan Delay;
		public string Title, Message, Ticker, LargeIcon;
		public bool Sound, Vibrate, Light;
		public NotificationIcon SmallIcon;
		public Color SmallIconColor;
	}

	public record ScheduledNotification(int Id, DateTime Due, string Title, string Message);

	public static class NotificationManager
	{
		static readonly List<ScheduledNotification> scheduled = new List<ScheduledNotification>();
		public static IReadOnlyList<ScheduledNotification> Scheduled => scheduled;

		public static int SendCustom(NotificationParams p)
		{
			scheduled.Add(new ScheduledNotification(p.Id, DateTime.Now + p.Delay, p.Title, p.Message));
			return p.Id;
		}

		public static void CancelAll() { scheduled.Clear(); }
	}
}
