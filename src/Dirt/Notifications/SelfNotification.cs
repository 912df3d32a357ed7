/*
 * Base for scheduled reminders: Awake loads the matching database record, and subclasses compute a
 * delay and call Create, which schedules a local notification with the record's Title and SubTitle
 * texts.
 */
using System;
using Vellatix;
using Vellatix.Notifications;
using UnityEngine;

namespace Vellatix.Dirt.Notifications
{
	public abstract class SelfNotification : MonoBehaviour 
	{
        public SelfNotificationInfo info { get; private set; }

		private void Awake() 
		{
			info = this.GetDBItem<SelfNotificationInfo>();
		}

        public abstract void CreateNotification();

		protected void CreateAt(DateTime dateTime) 
		{
			// Offset from server time, truncated toward zero: a target 89.7 seconds ahead gives
			// 89.
			var seconds = (int)(dateTime - SyncTime.serverTimer.now).TotalSeconds;
			Create(seconds);
		}

		protected void Create(int seconds) 
		{
			// Zero or negative delays, such as times already past, schedule nothing.
			if (seconds > 0) 
			{
				var data = new LocalNotificationData();

				data.seconds = seconds;
				data.title = info.GetText("Title");
				data.subtitle = info.GetText("SubTitle");

				Create(data);
			}
		}

		protected void Create(LocalNotificationData data) 
		{
			AppModules.GetInstance<LocalNotifications>().ScheduleNotification(data);
		}
	}
}
