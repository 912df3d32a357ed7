/*
 * Builds the analytics setup in Awake. It first creates one platform per DB platform item that has
 * a supported implementation, then one event per DB event item that lists any created platform,
 * each under its own child object. Lookups go by DB item. Sending by event info goes through that
 * event's Send, and sending by platform info goes to that platform's SendEvent.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

namespace Vellatix.Dirt.Analytics
{
	public class AnalyticsManager : MonoBehaviour
	{
		Transform														_platformsRoot;

		Transform														_eventsRoot;

		Dictionary<AnalyticsPlatformInfo, AnalyticsPlatform>			_platforms = 
			new Dictionary<AnalyticsPlatformInfo, AnalyticsPlatform>();

		Dictionary<AnalyticsEventInfo, AnalyticsEvent>					_events = 
			new Dictionary<AnalyticsEventInfo, AnalyticsEvent>();


		void Awake()
		{
			_platformsRoot = GameObjectUtils.CreateChild(gameObject, "Platfomrs").transform;

			_eventsRoot = GameObjectUtils.CreateChild(gameObject, "Events").transform;

			var supportedPlatforms = DB.GetItems<AnalyticsPlatformInfo>().Where(ImplementationUtils.HasSupportedImplementation);

			foreach (var platformInfo in supportedPlatforms)
			{
				// The prefab comes from the supported implementation, but the entry is keyed by
				// the original platform info so that events naming it can find it.
				var implInfo = ImplementationUtils.GetSupportedImplementationOrSelf(platformInfo);

				var platform = implInfo.InstantiatePrefab<AnalyticsPlatform>(_platformsRoot);
				
				_platforms.Add(platformInfo, platform);
			}

			var events = DB.GetItems<AnalyticsEventInfo>();

			// This relies on _platforms being filled first. Events whose platforms all lack an
			// instance are skipped, so GetEvent returns null for them.
			var availableEvents = events.Where(e => e.platforms.Any(p => HasPlatform(p)));

			foreach (var eventInfo in availableEvents)
			{
				_events.Add(eventInfo, eventInfo.InstantiatePrefab<AnalyticsEvent>(_eventsRoot));
			}
		}

		public AnalyticsPlatform GetPlatform(AnalyticsPlatformInfo item)
		{
			return _platforms.GetValue(item);
		}

		public bool HasPlatform(AnalyticsPlatformInfo item)
		{
			return GetPlatform(item) != null;
		}

		public AnalyticsEvent GetEvent(AnalyticsEventInfo item)
		{
			return _events.GetValue(item);
		}

		public void Send(AnalyticsEventInfo item, IDictionary<string, object> jsonObject)
		{
			GetEvent(item).Send(jsonObject);
		}

		public bool Send(AnalyticsPlatformInfo platformInfo,AnalyticsEventData eventData)
		{
			var platform = GetPlatform(platformInfo);

			// Returns false when the platform has no instance, otherwise whatever the platform
			// reports.
			return platform != null && platform.SendEvent(eventData);
		}
	}
}
