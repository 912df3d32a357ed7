/*
 * Forwards resource events and profile updates from the shared analytics base to GameOfWhales.
 */
using UnityEngine;
using Vellatix.Json;
using System.Collections.Generic;
using Vellatix.Dirt.Analytics;

namespace Vellatix.Dirt.GooglePlay
{
	public class GowAnalyticsGooglePlay : GowAnalyticsPlatform
	{
		protected override void SendResourceEvent (string currency, int count, string itemType, string itemId)
		{
			// Positive counts are acquisitions. Zero or negative counts are consumptions of the
			// absolute amount, so -4 consumes 4.
			if(count > 0)
			{
				GameOfWhales.Instance.Acquire(currency, count, itemId, 1L, itemType);
			}
			else
			{
				GameOfWhales.Instance.Consume(currency, Mathf.Abs(count), itemId, 1L, itemType);
			}
		}

		public override void UpdateProfile (IDictionary<string, object> profile)
		{
			GameOfWhales.Instance.Profile(profile);
		}
	}
}
