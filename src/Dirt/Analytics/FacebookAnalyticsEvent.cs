/*
 * Turns any payload into a Facebook design event with a fixed eventName.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.Dirt.Analytics
{
	public class FacebookAnalyticsEvent : AnalyticsEvent
	{
		public string				eventName;

		
		protected override AnalyticsEventData CreateEventData(IDictionary<string, object> jsonObject)
		{
			// The payload is ignored and eventValue stays null, so no value is logged.
			return new AnalyticsEventData()
			{
				eventType = FacebookAnalyticsPlatform.DesignEvent,
				eventName = eventName
			};
		}
	}
}
