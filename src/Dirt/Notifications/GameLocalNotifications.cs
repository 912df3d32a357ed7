/*
 * Builds one SelfNotification child per SelfNotificationInfo record in Awake. CreateNotifications
 * then asks each child whose setting is switched on to schedule its local notification, and
 * schedules nothing until the server profile has data.
 */
using System.Collections.Generic;

using UnityEngine;

using Vellatix.Notifications;

namespace Vellatix.Dirt.Notifications
{
	public class GameLocalNotifications : MonoBehaviour 
	{
		private LocalNotifications _localNotifications;

		private List<SelfNotification> _selfNotifications = new List<SelfNotification>();

		private void Awake() 
		{
			_localNotifications = AppModules.GetInstance<LocalNotifications>();
			// Each prefab is instantiated under this transform, so the list holds live components
			// in the order the database returns the records.
			_selfNotifications.AddRange(LinqReplacement.Select(DB.GetItems<SelfNotificationInfo>(), i => i.InstantiatePrefab<SelfNotification>(transform)));
		}

		public void ClearNotifactions() 
		{
			Debug.Log("Clear local notifications");
			_localNotifications.ClearNotifactions();
		}

		public void CreateNotifications() 
		{
			if (!AppModules.GetInstance<ServerProfile>().hasData) 
			{
				return;
			}

			Debug.Log("Create local notifications");

			ArrayUtils.ForEach(
				LinqReplacement.Where(_selfNotifications, NotificationEnabled),
				s => s.CreateNotification());
		}

		private bool NotificationEnabled(SelfNotification notification) 
		{
			return notification.info.settingInfo.boolean;
		}
	}
}
