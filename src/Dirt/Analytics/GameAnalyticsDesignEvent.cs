/*
 * Builds design events whose name joins root, baseEventName and an optional customEventName taken
 * from the incoming data; any "value" entry is passed through as the event value.
 */
namespace Vellatix.Dirt.Analytics
{
    using Vellatix.Json;
    using System.Collections.Generic;
    using System.Text;

    public class GameAnalyticsDesignEvent : AnalyticsEvent
    {
        public string baseEventName;
        public string root;
        public string separator = ":";

        protected override AnalyticsEventData CreateEventData(IDictionary<string, object> jsonObject)
        {
            return new AnalyticsEventData { eventType = "DESIGN_EVENT", eventName = this.GetEventName(JsonValuesUtils.GetString(jsonObject, "customEventName", string.Empty)), eventValue = ArrayUtils.GetValue<string, object>(jsonObject, "value", null) };
        }

        public string GetEventName(string customEventName)
        {
            StringBuilder builder = new StringBuilder(100);
            builder.Append(this.root);
            builder.Append(this.separator);
            builder.Append(this.baseEventName);
            // Example: root "UX", separator ":", base "Shop" and custom "Open" give
            // "UX:Shop:Open"; an empty or missing custom name gives "UX:Shop".
            if (!string.IsNullOrEmpty(customEventName))
            {
                builder.Append(this.separator);
                builder.Append(customEventName);
            }
            return builder.ToString();
        }
    }
}
