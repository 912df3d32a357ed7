/*
 * Builds a design event whose name is eventNameFormat filled with the current values of
 * eventNameProperties and whose value is read as a float from valueProperty. The incoming data is
 * not used; every value comes from the property delegates at send time.
 */
namespace Vellatix.Dirt.Analytics
{
    using System;
    using System.Collections.Generic;

    public class GameAnalyticsDesignEventWithValue : AnalyticsEvent
    {
        public string eventNameFormat;
        public PropertyDelegate[] eventNameProperties;
        public PropertyDelegate valueProperty;

        protected override AnalyticsEventData CreateEventData(IDictionary<string, object> jsonObject)
        {
            string eventName = string.Format(this.eventNameFormat, ArrayUtils.SelectArray<object, PropertyDelegate>(this.eventNameProperties, PropertyDelegateUtils.Get<object>));
            return new AnalyticsEventData { eventType = "DESIGN_EVENT", eventName = eventName, eventValue = PropertyDelegateUtils.Get<float>(this.valueProperty) };
        }
    }
}
