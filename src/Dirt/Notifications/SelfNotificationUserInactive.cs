/*
 * Schedules a reminder a fixed number of days after scheduling, for example 3 days as 259200
 * seconds.
 */
using System;
using Vellatix.Notifications;
using UnityEngine;

namespace Vellatix.Dirt.Notifications
{
	public class SelfNotificationUserInactive : SelfNotification 
	{
		public int days;

		public override void CreateNotification() 
		{
			var seconds = TimeSpan.FromDays(days).TotalSeconds;
			Create((int)seconds);
		}
	}
}
