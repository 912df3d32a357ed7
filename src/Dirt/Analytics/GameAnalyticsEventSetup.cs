/*
 * Emits an analytics payload on demand: each Send call formats customEventName from the configured
 * property arguments and reads the value property at that moment. Unlike the event-driven emitter,
 * it has no subscription and reads the value with Get instead of GetOrDefault.
 */
namespace Vellatix.Dirt.Analytics
{
    using Vellatix.Json;
    using System;
    using UnityEngine;

    public class GameAnalyticsEventSetup : AnalyticsEventEmitter
    {
        [Space, SerializeField]
        private PropertyDelegate[] _customEventNameArgs;
        [Space, SerializeField]
        private string _customEventNameFormat = "{0}";
        [Space, SerializeField]
        private PropertyDelegate _valueProperty;

        public void Send()
        {
            Hash jsonObject = new Hash();
            JsonBaseUtils.Set(jsonObject, "customEventName", string.Format(this._customEventNameFormat, ArrayUtils.SelectArray<object, PropertyDelegate>(this._customEventNameArgs, PropertyDelegateUtils.Get<object>)));
            JsonBaseUtils.Set(jsonObject, "value", PropertyDelegateUtils.Get<object>(this._valueProperty));
            base.Invoke(jsonObject);
        }
    }
}
