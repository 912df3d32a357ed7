/*
 * Base component for one analytics event. Send checks an optional cap on how many times the event
 * may fire, lets the subclass turn the payload into AnalyticsEventData, and then hands that data
 * to AnalyticsManager once for each platform listed in the event's DB info.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt.Analytics
{
	public abstract class AnalyticsEvent : MonoBehaviour, IDebuggable
	{
		public AnalyticsEventInfo	info { get; private set; }

		public DebugSettings		debugSettings;

		DebugSettings IDebuggable.debugSettings 
		{
			get
			{
				return debugSettings;
			}
		}

		/// <summary>
		/// Zero or less means no cap; otherwise the number of sends is stored in info.settings
		/// under eventsCount.
		/// </summary>
		public int					maxInvokeCount;


		void Awake()
		{
			info = this.GetDBItem<AnalyticsEventInfo>();
		}

		public void SendEmpty()
		{
			Send(new Hash());
		}

		public void Send(IDictionary<string, object> jsonObject)
		{
			if (!CheckInvokeCount()) return;
			
			this.LogFormat("Send {0}\n{1}", info, jsonObject);

			var eventData = CreateEventData(jsonObject);
			
			var analytics = AppModules.GetInstance<AnalyticsManager>();

			foreach (var platform in info.platforms)
			{
				// For a platform with no instance, the manager returns false and nothing is sent
				// there.
				analytics.Send(platform, eventData);
			}
		}

		protected virtual void SendEvent(IDictionary<string, object> jsonObject)
		{ }

		protected abstract AnalyticsEventData CreateEventData(IDictionary<string,object> jsonObject);

		private bool CheckInvokeCount()
		{
			if (maxInvokeCount <= 0) return true;

			Hash hash = info.settings;

			int count = hash.GetInt32("eventsCount", 0);

			// Example: with maxInvokeCount 3, sends one to three raise the stored count to 3, and
			// the fourth returns false, so nothing is sent.
			if (count >= maxInvokeCount) return false;

			hash.Set("eventsCount", count + 1);

			info.UpdateSettings(true);

			return true;
		}
	}

	public class AnalyticsEventData
	{
		public string eventType;
		public string eventName;
		
		public object eventValue;
		
		public IDictionary<string, object> options = new Hash();
	}
}
