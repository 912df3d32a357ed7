/*
 * Analytics platform that handles only resource events, logging them with currency, count, item id
 * and type, and offers UpdateProfile for pushing a set of profile values. Other event types go to
 * the base class's unknown-type handling and return false. The overload that takes
 * AnalyticsEventData unpacks the options, while the virtual overloads only log and can be
 * overridden.
 */
namespace Vellatix.Dirt.Analytics
{
    using Vellatix.Json;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class GowAnalyticsPlatform : AnalyticsPlatform
    {
        protected override bool PlatformSendEvent(AnalyticsEventData eventData)
        {
            if (eventData.eventType == "RESOURCE_EVENT")
            {
                this.SendResourceEvent(eventData);
                return true;
            }
            base.UnknownEventType(eventData);
            return false;
        }

        protected virtual void SendResourceEvent(string currency, int count, string itemType, string itemId)
        {
            this.LogFormat(base.info, "Gow resource event\n Currency: {0}; Count: {1}; ItemId : {2}; Type: {3}", new object[] { currency, count, itemId, itemType });
        }

        protected void SendResourceEvent(AnalyticsEventData eventData)
        {
            int count = JsonValuesUtils.GetInt32(eventData.options, "count", 0);
            // Zero counts get a warning and are dropped before they reach the virtual overload.
            if (count == 0)
            {
                this.LogWarning("No currency change");
            }
            else
            {
                // The event name is passed on as the item type.
                string eventName = eventData.eventName;
                string itemId = JsonValuesUtils.GetString(eventData.options, "itemId", string.Empty);
                string currency = JsonValuesUtils.GetString(eventData.options, "currency", string.Empty);
                this.SendResourceEvent(currency, count, eventName, itemId);
            }
        }

        public virtual void UpdateProfile(IDictionary<string, object> profile)
        {
            this.LogFormat(base.info, "Gow update profile {0}", new object[] { JsonUtils.ToPrintQuery(profile, false) });
        }
    }
}
