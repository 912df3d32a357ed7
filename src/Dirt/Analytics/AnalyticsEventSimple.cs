/*
 * Builds a design event with a fixed name and attaches the configured path under eventPath; the
 * incoming data is ignored.
 */
namespace Vellatix.Dirt.Analytics
{
    using Vellatix.Json;
    using System.Collections.Generic;

    public class AnalyticsEventSimple : AnalyticsEvent
    {
        public string eventName = "Event";
        public string path = "UX:Root";

        protected override AnalyticsEventData CreateEventData(IDictionary<string, object> jsonObject)
        {
            Hash hash = new Hash();
            // GameAnalyticsPlatform puts this path in front of the event name when sending.
            JsonBaseUtils.Set(hash, "eventPath", this.path);
            return new AnalyticsEventData { eventType = "DESIGN_EVENT", eventName = this.eventName, options = hash };
        }
    }
}
