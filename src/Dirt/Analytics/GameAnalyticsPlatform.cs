namespace Vellatix.Dirt.Analytics
{
    using Vellatix.Json;
    using System;
    using UnityEngine;

    public class GameAnalyticsPlatform : AnalyticsPlatform
    {
        /// <summary>
        /// Business events are accepted but do nothing here; subclasses override this.
        /// </summary>
        protected virtual void SendBusinessEvent(AnalyticsEventData eventData)
        {
        }

        protected virtual void SendDesignEvent(string eventName, float? eventValue)
        {
            if (eventValue.HasValue)
            {
                this.LogFormat("addDesignEventWithValue({0},{1})", new object[] { eventName, eventValue });
            }
            else
            {
                this.LogFormat("addDesignEvent({0})", new object[] { eventName });
            }
        }

        /// <summary>
        /// A null value selects the no-value design call. Otherwise the value must convert to
        /// float. An eventPath option is prepended verbatim, so it needs its own trailing
        /// separator.
        /// </summary>
        protected void SendDesignEvent(AnalyticsEventData eventData)
        {
            string eventName = eventData.eventName;
            float? eventValue = null;
            if (eventData.eventValue != null)
            {
                eventValue = new float?(Convert.ToSingle(eventData.eventValue));
            }
            string str2 = JsonValuesUtils.GetString(eventData.options, "eventPath", string.Empty);
            this.SendDesignEvent(str2 + eventName, eventValue);
        }

        /// <summary>
        /// The sign of amount picks the direction and only the magnitude is logged: -5 becomes Sink
        /// with 5. Zero never reaches here.
        /// </summary>
        protected virtual void SendResourceEvent(string currency, int amount, string itemType, string itemId)
        {
            string str = (amount > 0) ? "Source" : "Sink";
            this.LogFormat("addResourceEvent({0},{1},{2},{3},{4})", new object[] { str, currency, Mathf.Abs(amount), itemType, itemId });
        }

        protected void SendResourceEvent(AnalyticsEventData eventData)
        {
            // A missing count reads as 0 and is dropped with a warning.
            int int32 = JsonValuesUtils.GetInt32(eventData.options, "count", 0);
            if (int32 == 0)
            {
                this.LogWarning("No currency change");
            }
            else
            {
                string eventName = eventData.eventName;
                string str2 = JsonValuesUtils.GetString(eventData.options, "itemId", string.Empty);
                string str3 = JsonValuesUtils.GetString(eventData.options, "currency", string.Empty);
                this.SendResourceEvent(str3, int32, eventName, str2);
            }
        }

        /// <summary>
        /// Returns true for the three handled types. Any other type is reported and returns false.
        /// </summary>
        protected override bool PlatformSendEvent(AnalyticsEventData eventData)
        {
            if (eventData.eventType == "DESIGN_EVENT")
            {
                this.SendDesignEvent(eventData);
                return true;
            }
            if (eventData.eventType == "RESOURCE_EVENT")
            {
                this.SendResourceEvent(eventData);
                return true;
            }
            if (eventData.eventType == "BUSINESS_EVENT")
            {
                this.SendBusinessEvent(eventData);
                return true;
            }
            base.UnknownEventType(eventData);
            return false;
        }
    }
}
