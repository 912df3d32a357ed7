/*
 * Server middleware that reads analytic events attached to command results and forwards them to
 * analytics platforms. After each command it walks the result's analyticEvents list. Each entry
 * names an event type, a platform database item and an event name, and is sent as a source, sink
 * or design event. Entries with an unknown platform or type are logged and skipped, and
 * post-processing always returns true.
 */
namespace Vellatix.Dirt
{
	using System.Collections.Generic;
	using Vellatix.Dirt.Analytics;
	using Vellatix.Json;
	using Vellatix.Server;
	using UnityEngine;

	public class MiddlewareAnalyticsEvent : ServerMiddleware
	{	
		#region Nested types

		public enum AnalyticEventType
		{
			None,
			ResourceSource,
			ResourceSink,
			Design,
		}

		#endregion
		#region ServerMiddleware

		protected override bool PostProcessImmediate (ServerCommand command)
		{
			// A command without a result carries no events.
			if(command.result == null) return true;

			foreach(IDictionary<string, object> eventData in command.result.GetChildren<IDictionary<string, object>>("analyticEvents"))
			{
				ParseAndSendEvent(eventData);
			}

			return true;
		}

		#endregion
		#region Parsing

		private static void ParseAndSendEvent(IDictionary<string, object> eventData)
		{
			// A missing eventType is read as an empty string. Any value that does not parse to
			// ResourceSource, ResourceSink or Design ends in the default branch.
			AnalyticEventType eventType = EnumUtils.EnumFromName<AnalyticEventType>(eventData.GetString("eventType", string.Empty));

			AnalyticsPlatformInfo platformInfo = eventData.GetDBItem<AnalyticsPlatformInfo>("platform");
			// The platform is checked before the type, so an entry bad in both logs only the
			// platform warning.
			if(platformInfo == null)
			{
				Debug.LogWarningFormat("Unkown platform: {0}", eventData.GetString("platform", string.Empty));
				return;
			}

			AnalyticsPlatform platform = AppModules.GetInstance<AnalyticsManager>().GetPlatform(platformInfo);
			string eventName = eventData.GetString("eventName", string.Empty);

			switch (eventType)
			{
				case AnalyticEventType.ResourceSource:
					// Source and sink events take the same fields: a currency item, an integer
					// count, and a context item string that defaults to empty.
					platform.SendSourceEvent(
							eventName,
							eventData.GetDBItem<GameCurrencyInfo>("currency"),
							eventData.GetInt32("count"),
							eventData.GetString("contextItem", string.Empty)
							);

					break;

				case AnalyticEventType.ResourceSink:
					platform.SendSinkEvent(
							eventName,
							eventData.GetDBItem<GameCurrencyInfo>("currency"),
							eventData.GetInt32("count"),
							eventData.GetString("contextItem", string.Empty));

					break;

				case AnalyticEventType.Design:
					// The design value is passed as a raw object, with null as the default when it
					// is absent.
					platform.SendDesignEvent(
							eventName,
							eventData.GetValue("value", null)
							);
					
					break;

				default:
					// AnalyticEventType.None also lands here, since it has no case of its own.
					Debug.LogWarningFormat("Unkown event type: {0}", eventData.GetString("eventType", string.Empty));
					break;
			}
		}

		#endregion
	}
}
