/*
 * Schedules and clears Android local notifications through Prime31 Etcetera, keeping the IDs of
 * scheduled notifications in the DB settings under localNotification so they can be cancelled
 * after a restart. PlatfromInitialize must run first: it fetches the DB item, loads the saved IDs
 * and checks for notifications. Every schedule or clear saves the ID list again.
 */
using System.Collections.Generic;
using Vellatix.Json;
using UnityEngine;
using Vellatix.Text;

namespace Vellatix.Notifications.EtceteraAndroid
{
	public class LocalNotificationsEtceteraAndroid : LocalNotifications
	{
		/// <summary>
		/// Small icon title
		/// </summary>
		public string smallIcon;
		/// <summary>
		/// Large icon title
		/// </summary>
		public string largeIcon;

		private DBItem _info;
		private readonly List<int> _localNotifications = new List<int>();

		protected override void PlatfromInitialize()
		{
			_info = DBUtils.GetDBItem(this);
			Load();

			Prime31.EtceteraAndroid.checkForNotifications();
		}

		private void Save()
		{
			Hash settings = _info.settings;
			settings.Set("localNotification", _localNotifications.ToArray());
			DBSettingsUtils.UpdateSettings(_info);
		}

		private void Load()
		{
			Hash settings = _info.settings;
			_localNotifications.SetItems(JsonValuesUtils.GetEnumerable<int>(settings, JsonValuesUtils.ConvertToInt32, "localNotification"));
		}

		protected override void PlatfromClearNotifactions()
		{
			// Besides cancelling all, each saved ID is also cancelled one by one; the list is then
			// emptied and persisted.
			Prime31.EtceteraAndroid.cancelAllNotifications();

			Debug.Log("Clear notifications: " + _localNotifications.PrintAll());
			_localNotifications.ForEach(Prime31.EtceteraAndroid.cancelNotification);
			_localNotifications.Clear();

			Save();
			Debug.Log("Current notifications: " + _localNotifications.PrintAll());
		}

		protected override void PlatformScheduleNotification(LocalNotificationData notificationData)
		{
			// The plugin returns the notification's ID, which is kept so a later clear can cancel
			// it.
			var notificationId = CreateNotification(notificationData);
			Debug.Log("Notification created: " + notificationId + "; seconds: " + notificationData.seconds);
			_localNotifications.Add(notificationId);

			Save();
			Debug.Log("Current notifications: " + _localNotifications.PrintAll());
		}

		private int CreateNotification(LocalNotificationData notificationData)
		{
			// Title, subtitle, ticker text, seconds and extra data come from the request; the
			// icons come from this component's fields.
			var config = new Prime31.AndroidNotificationConfiguration(
				notificationData.seconds,
				notificationData.title,
				notificationData.subtitle,
				notificationData.tickerText)
			{
				extraData = notificationData.extraData,
				smallIcon = this.smallIcon,
				largeIcon = this.largeIcon
			};
			return Prime31.EtceteraAndroid.scheduleNotification(config);
		}
	}
}
