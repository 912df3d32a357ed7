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

        /// <summary>
        /// Example: nameFormat "Event {0}" and count 5 give "Event 5" under the configured path.
        /// </summary>
        protected override AnalyticsEventData CreateEventData(IDictionary<string, object> jsonObject)
        {
            Hash hash = new Hash();
            JsonBaseUtils.Set(hash, "eventPath", this.path);
            int int32 = JsonValuesUtils.GetInt32(jsonObject, "count", 0);
            string str = string.Format(this.nameFormat, int32);
            return new AnalyticsEventData { eventType = "DESIGN_EVENT", eventName = str, options = hash };
        }

        /// <summary>
        /// The count is persisted before the check, so every call counts. Only counts listed in
        /// eventNumbers send an event.
        /// </summary>
        public void IncrementEventCount()
        {
            IDictionary<string, object> settings = base.info.settings;
            int num = JsonValuesUtils.GetInt32(settings, "count", 0) + 1;
            this.LogFormat("{0} new count: {1}", new object[] { base.info.name, num });
            JsonBaseUtils.Set(settings, "count", num);
            DBSettingsUtils.UpdateSettings(base.info, true);
            if (LinqReplacement.Contains<int>(this.eventNumbers, num))
            {
                Hash jsonObject = new Hash();
                JsonBaseUtils.Set(jsonObject, "count", num);
                base.Send(jsonObject);
            }
        }
    }
}
