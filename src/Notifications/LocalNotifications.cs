using UnityEngine;

namespace Vellatix.Notifications
{
	/// <summary>
	/// Schedules notifications on the device; a platform subclass does the work.
	/// </summary>
	public abstract class LocalNotifications : MonoBehaviour
	{
		void Awake()
		{
			PlatfromInitialize();
		}

		protected virtual void PlatfromInitialize()
		{
		}

		public void ClearNotifactions()
		{
			PlatfromClearNotifactions();
		}

		public void ScheduleNotification(LocalNotificationData notificationData)
		{
			PlatformScheduleNotification(notificationData);
		}

		protected abstract void PlatfromClearNotifactions();

		protected abstract void PlatformScheduleNotification(LocalNotificationData notificationData);
	}
}
