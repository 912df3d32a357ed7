/*
 * Keeps a persisted counter in the event's settings and sends a design event only when the counter
 * reaches one of the listed eventNumbers. IncrementEventCount raises the count, saves it and
 * passes it to Send, and CreateEventData turns it into a name through nameFormat.
 */
namespace Vellatix.Dirt.Analytics
{
    using Vellatix.Json;
    using System;
    using System.Collections.Generic;

    public class AnalyticsEventCount : AnalyticsEvent
    {
        public int[] eventNumbers;
        public string nameFormat = "Event {0}";
        public string path = "UX:Root";

        protected override AnalyticsEventData CreateEventData(IDictionary<string, object> jsonObject)
        {
            Hash hash = new Hash();
            JsonBaseUtils.Set(hash, "eventPath", this.path);
            int count = JsonValuesUtils.GetInt32(jsonObject, "count", 0);
            string eventName = string.Format(this.nameFormat, count);
            return new AnalyticsEventData { eventType = "DESIGN_EVENT", eventName = eventName, options = hash };
        }

        public void IncrementEventCount()
        {
            IDictionary<string, object> settings = base.info.settings;
            int count = JsonValuesUtils.GetInt32(settings, "count", 0) + 1;
            this.LogFormat("{0} new count: {1}", new object[] { base.info.name, count });
            JsonBaseUtils.Set(settings, "count", count);
            DBSettingsUtils.UpdateSettings(base.info, true);
            // Example: with eventNumbers {1, 5, 10} and a stored count of 4, the count becomes 5,
            // is saved, and the event is sent as "Event 5"; a count of 6 is saved but not sent.
            if (LinqReplacement.Contains<int>(this.eventNumbers, count))
            {
                Hash jsonObject = new Hash();
                JsonBaseUtils.Set(jsonObject, "count", count);
                base.Send(jsonObject);
            }
        }
    }
}
