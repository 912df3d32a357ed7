/*
 * Facebook platform that accepts only design events and turns each into an app-event call with an
 * optional float value. Any other eventType goes to UnknownEventType and returns false, and
 * LogAppEvent here only logs.
 */
using UnityEngine;
using System.Collections.Generic;
using Vellatix.Text;

namespace Vellatix.Dirt.Analytics
{
    public class FacebookAnalyticsPlatform : AnalyticsPlatform
    {
        public const string DesignEvent = "DESIGN_EVENT";


        protected override bool PlatformSendEvent(AnalyticsEventData eventData)
        {
            if (eventData.eventType == DesignEvent)
            {
                SendDesignEvent(eventData);

                return true;
            }

            UnknownEventType(eventData);

            return false;
        }

        void SendDesignEvent(AnalyticsEventData eventData)
        {
            float? value = null;

            // A null eventValue means no value to sum; for example, a boxed int 5 becomes 5f.
            if (eventData.eventValue != null)
            {
                // Converts any boxed numeric type to float.
                value = System.Convert.ToSingle(eventData.eventValue);
            }

            LogAppEvent(eventData.eventName, value);
        }

        public virtual void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            this.LogFormat("FB app event: {0}; Value: {1}; Params: {2}", logEvent, valueToSum,
                           PrintUtils.PrintAll(parameters, p => p.Key + ": " + p.Value));
        }
    }
}
