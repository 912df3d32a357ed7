/*
 * Connects the shared GameAnalytics platform base to the GameAnalytics SDK, initializing it on
 * Start and forwarding design and resource events.
 */
using System;
using Vellatix.Dirt.Analytics;
using GameAnalyticsSDK;
using UnityEngine;

namespace Vellatix.Dirt.GooglePlay
{
	public class GameAnalyticsPlatformGooglePlay : GameAnalyticsPlatform
	{
		void Start ()
		{
			GameAnalytics.Initialize();
		}

		protected override void SendDesignEvent (string eventName, float? eventValue)
		{
			// A null value sends the event with no number at all, rather than as zero.
			if(eventValue == null)
			{
				GameAnalytics.NewDesignEvent(eventName);
			}
			else
			{
				GameAnalytics.NewDesignEvent(eventName, eventValue.Value);
			}
		}

		protected override void SendResourceEvent (string currency, int amount, string itemType, string itemId)
		{
			// The sign picks the flow and the absolute value is sent. For example, -5 becomes a
			// sink of 5 and 3 a source of 3. Zero counts as a sink.
			GAResourceFlowType flowType = amount <= 0 ? GAResourceFlowType.Sink : GAResourceFlowType.Source;
			GameAnalytics.NewResourceEvent(flowType, currency, Math.Abs(amount), itemType, itemId);
		}
	}
}
