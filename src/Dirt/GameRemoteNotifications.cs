/*
 * While enabled, listens to the static remote-notification event and turns any push whose data
 * holds an "mpInvite" key into a notifiedMultiplayerInvitation event carrying the "senderName"
 * value as text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Vellatix.Notifications;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class GameRemoteNotifications : MonoBehaviour 
	{
		public static event Action<string> notifiedMultiplayerInvitation;

		private RemoteNotifications _notifications;

		private void Awake() 
		{
			_notifications = GetComponent<RemoteNotifications>();
		}

		private void OnEnable() 
		{
			RemoteNotifications.remoteNotificationReceived += OnRemoteNotificationReceived;
		}

		private void OnDisable() 
		{
			RemoteNotifications.remoteNotificationReceived -= OnRemoteNotificationReceived;
		}

		private void OnRemoteNotificationReceived(RemoteNotificationData notification) 
		{
			// The cast throws unless the payload is a Dictionary<string, object>; an invite
			// without a "senderName" key throws at the lookup below.
			var data = ((Dictionary<string, object>)notification.data);

			if (data.ContainsKey("mpInvite")) 
			{
				var senderName = data["senderName"].ToString();

				CommonUtils.SafeInvoke(notifiedMultiplayerInvitation, senderName);
			}
		}
	}
}
