/*
 * Database record for a reminder prefab, holding its Title and SubTitle texts and the setting
 * whose boolean switches it on.
 */
using Vellatix.Notifications;
using UnityEngine;

namespace Vellatix.Dirt.Notifications
{
	[DBPrefab(typeof(SelfNotification))]
	[DBText("Title")]
	[DBText("SubTitle")]
	public class SelfNotificationInfo : DBItem 
	{
		[NotNullField]
		public SettingInfo settingInfo;
	}
}
