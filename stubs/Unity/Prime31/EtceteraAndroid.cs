// Stands in for Prime31 Etcetera for Android (local notifications) and Prime31 Flurry Analytics:
// scheduled notifications are kept in a list under the id scheduleNotification returns; Flurry
// calls are written to the console.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class AndroidNotificationConfiguration
	{
		public long secondsFromNow;
		public string title;
		public string subtitle;
		public string tickerText;
		public string extraData;
		public string smallIcon;
		public string largeIcon;
		public int requestCode;

		public AndroidNotificationConfiguration(long secondsFromNow, string title, string subtitle, string tickerText)
		{
			this.secondsFromNow = secondsFromNow;
			this.title = title;
			this.subtitle = subtitle;
			this.tickerText = tickerText;
		}
	}

	public static class EtceteraAndroid
	{
		public static readonly List<AndroidNotificationConfiguration> scheduledNotifications = new List<AndroidNotificationConfiguration>();

		private static int _lastId;

		// Returns the notification's id (its requestCode).
		public static int scheduleNotification(AndroidNotificationConfiguration configuration)
		{
			configuration.requestCode = ++_lastId;
			scheduledNotifications.Add(configuration);
			Debug.Log("Etcetera: notification " + configuration.requestCode + " in " + configuration.secondsFromNow + " s: " + configuration.title);
			return configuration.requestCode;
		}

		public static void cancelNotification(int notificationId)
		{
			scheduledNotifications.RemoveAll(n => n.requestCode == notificationId);
		}

		public static void cancelAllNotifications()
		{
			scheduledNotifications.Clear();
		}

		// No notification is ever delivered on this machine, so none was opened.
		public static void checkForNotifications()
		{
		}
	}

	public static class FlurryAnalytics
	{
		public static void startSession(string apiKey, bool enableCrashReporting)
		{
			Debug.Log("Flurry: session started");
		}
	}
}
