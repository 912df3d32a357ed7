/*
 * Routes analytics events by type to design, resource and business handlers. Unknown types go to
 * the base class's UnknownEventType and return false. The overloads that take AnalyticsEventData
 * unpack it and pass plain values to virtual methods, which here only log and can be overridden.
 */
namespace Vellatix.Dirt.Analytics
{
    using Vellatix.Json;
    using System;
    using UnityEngine;

    public class GameAnalyticsPlatform : AnalyticsPlatform
    {
        /// <summary>
        /// Accepts business events and does nothing with them at this level.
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

        protected void SendDesignEvent(AnalyticsEventData eventData)
        {
            string eventName = eventData.eventName;
            float? eventValue = null;
            if (eventData.eventValue != null)
            {
                // Convert.ToSingle accepts any convertible value, e.g. an int 3 becomes 3f; a null
                // value stays as no value and selects the plain design call.
                eventValue = Convert.ToSingle(eventData.eventValue);
            }
            string eventPath = JsonValuesUtils.GetString(eventData.options, "eventPath", string.Empty);
            // The path is joined to the name with no separator: path "UX:Root" and name "Event"
            // give "UX:RootEvent".
            this.SendDesignEvent(eventPath + eventName, eventValue);
        }

        protected virtual void SendResourceEvent(string currency, int amount, string itemType, string itemId)
        {
            // Positive amounts count as Source, zero or negative as Sink, and the logged amount is
            // the absolute value, e.g. -50 logs Sink and 50.
            string flowType = (amount > 0) ? "Source" : "Sink";
            this.LogFormat("addResourceEvent({0},{1},{2},{3},{4})", new object[] { flowType, currency, Mathf.Abs(amount), itemType, itemId });
        }

        protected void SendResourceEvent(AnalyticsEventData eventData)
        {
            int count = JsonValuesUtils.GetInt32(eventData.options, "count", 0);
            // A zero count stops here, so the virtual overload never receives 0.
            if (count == 0)
            {
                this.LogWarning("No currency change");
            }
            else
            {
                string eventName = eventData.eventName;
                string itemId = JsonValuesUtils.GetString(eventData.options, "itemId", string.Empty);
                string currency = JsonValuesUtils.GetString(eventData.options, "currency", string.Empty);
                // The event name is passed as the item type, and itemId from options as the item
                // id.
                this.SendResourceEvent(currency, count, eventName, itemId);
            }
        }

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
