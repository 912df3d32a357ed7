/*
 * Schedules a reminder for when the target timed currency restores, optionally only while its
 * count is low.
 */
using Vellatix.Notifications;
using UnityEngine;

namespace Vellatix.Dirt.Notifications
{
	public class SelfNotificationTimedCurrency : SelfNotification 
	{
		public TimedGameCurrencyInfo target;

		/// <summary>
		/// -1 means no limit; with 0, a count of 1 skips the reminder and a count of 0 schedules
		/// it.
		/// </summary>
		public int maxToCreate = -1;

		public override void CreateNotification() 
		{
			var currency = target.GetCounter<GameResourceTimed>();
			var count = currency.count;

			if (maxToCreate >= 0 && count > maxToCreate) 
			{
				return;
			}

			Create(Mathf.RoundToInt(currency.secondsToRestore));
		}
	}
}
