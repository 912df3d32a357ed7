/*
 * Queues popups for completed achievements and shows them one at a time. Each achievement event
 * enqueues a notification and starts the C_Update coroutine if it is not already running. The
 * coroutine waits for the scene to be ready, then shows each queued popup and polls until it is
 * hidden before taking the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using ObjectType = Vellatix.Analytics.AnalyticsCommand.ObjectType;
using CommandType = Vellatix.Analytics.AnalyticsCommand.CommandType;
using CommandCategory = Vellatix.Analytics.AnalyticsCommand.CommandCategory;

using MelonyUtils = Vellatix.Dirt.LinqReplacement;

namespace Vellatix.Dirt
{
	public class GUINotificiations : MonoBehaviour
	{
		[SerializeField]
		private GUIPopupInfo _achievementCompletedInfo;

		[SerializeField]
		private GUIPopupInfo _friendInviteInfo;

		/// <summary>
		/// Set for the whole run of C_Update, so AddNotification does not start a second coroutine
		/// while the queue is being drained.
		/// </summary>
		private bool _updating = false;
		private readonly Queue<Notification> _notifications = new Queue<Notification>();

		public GUINotificiations()
		{
		}

		void OnEnable()
		{
			AchievementModule.challengeCompleted += OnAchievementCompleted;
		}

		void OnDisable()
		{
			AchievementModule.challengeCompleted -= OnAchievementCompleted;
		}

		void OnAchievementCompleted(GameAchievementGroupInfo info)
		{
			AddNotification(new Notification(_achievementCompletedInfo, info));
		}

		void AddNotification(Notification notification)
		{
			_notifications.Enqueue(notification);
			if (!_updating)
			{
				MonoBehaviourUtils.StartCoroutine(this, C_Update);
			}
		}

		IEnumerator C_Update()
		{
			_updating = true;
			var gui = GUIPopups.instance;
			var scenes = Scenes.instance;
			while (scenes.state != SceneState.Ready)
			{
				yield return 0;
			}

			// Notifications added while a popup is open are still shown, because the queue count
			// is checked again after each popup closes.
			while (_notifications.Count > 0)
			{
				var notification = _notifications.Dequeue();
				var popupInfo = notification.popupInfo;
				yield return gui.Show(popupInfo, ShowOptions.None, notification.args);
				while (gui.GetState(popupInfo) != PopupState.Hidden)
				{
					// Polls twice a second rather than every frame.
					yield return new WaitForSeconds(0.5F);
				}
			}

			_updating = false;
		}

		class Notification
		{
			public GUIPopupInfo popupInfo;
			public object[] args;

			public Notification(GUIPopupInfo popupInfo, params object[] args)
			{
				this.popupInfo = popupInfo;
				this.args = args;
			}
		}
	}
}
