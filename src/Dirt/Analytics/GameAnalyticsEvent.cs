/*
 * Base for analytics events that can check whether a GameAnalytics module instance is registered.
 */
using UnityEngine;

using GameAnalyticsSDK;

namespace Vellatix.Dirt.Analytics
{
	public abstract class GameAnalyticsEvent : AnalyticsEvent
	{
		public bool gameAnalyticsEnabled
		{
			get { return AppModules.GetInstance<GameAnalytics>() != null; }
		}
	}
}
