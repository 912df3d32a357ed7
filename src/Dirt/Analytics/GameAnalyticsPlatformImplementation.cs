/*
 * Forwards the game's analytics calls to the GameAnalytics SDK: sink and source calls become
 * resource events keyed by currency name, and design calls become design events with or without a
 * numeric value. While enabled, it also listens for the server login result and loads the
 * analyticResourceEvents names from it into the SDK settings as resource item types.
 */
using GameAnalyticsSDK;
using Vellatix;
using Vellatix.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt.Analytics
{
    public class GameAnalyticsPlatformImplementation : GameAnalyticsPlatform
    {
        void OnEnable()
        {
            ServerProfile.loggedInResult += OnLoggedInResult;
        }
        void OnDisable()
        {
            ServerProfile.loggedInResult -= OnLoggedInResult;
        }

        void OnLoggedInResult(IDictionary<string, object> data)
        {
            string[] resourceEvents = data.GetEnumerable<string>("analyticResourceEvents").ToArray();
            SetResourceEventList(resourceEvents);
        }

        public override void SendSinkEvent(string eventName, GameCurrencyInfo currency, int count, string contextItem)
        {
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, currency.name, count, eventName, contextItem);
        }

        public override void SendSourceEvent(string eventName, GameCurrencyInfo currency, int count, string contextItem)
        {
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency.name, count, eventName, contextItem);
        }

        public void SetResourceEventList(params string[] eventNames)
        {
            // Without loaded SDK settings, the list is not applied and only a warning is logged.
            if (GameAnalytics.SettingsGA == null)
            {
                Debug.LogWarning("No GameAnalytics.SettingsGA");
                return;
            }
            GameAnalytics.SettingsGA.ResourceItemTypes.SetItems(eventNames);
        }

        public override void SendDesignEvent(string eventName, object value)
        {
            if (value == null)
            {
                GameAnalytics.NewDesignEvent(eventName);
            }
            else
            {
                // Convert.ToSingle accepts any convertible value, so an int 3 becomes 3f; a value
                // it cannot convert throws.
                float floatValue = Convert.ToSingle(value);
                GameAnalytics.NewDesignEvent(eventName, floatValue);
            }
        }
    }
}
