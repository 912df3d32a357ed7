/*
 * Listens to a configured static event and, for each value it carries, emits an analytics payload
 * with a formatted customEventName and a value read from a property delegate. Init initializes the
 * event delegate; OnEnable attaches the receiver and OnDisable detaches it.
 */
namespace Vellatix.Dirt.Analytics
{
    using Vellatix.Json;
    using System;
    using UnityEngine;

    public class GameAnalyticsEventEmitter : AnalyticsEventEmitter
    {
        [Space, SerializeField]
        private PropertyDelegate[] _customEventNameArgs;
        [Space, SerializeField]
        private string _customEventNameFormat = "{0}";
        private object _eventValue;
        [SerializeField]
        private StaticEventDelegate _eventDelegate;
        [Space, SerializeField]
        private PropertyDelegate _valueProperty;

        protected override void Init()
        {
            this._eventDelegate.Initialize();
        }

        private void OnDisable()
        {
            this._eventDelegate.RemoveReceiver<object>(this.OnEvent);
        }

        private void OnEnable()
        {
            this._eventDelegate.AddReceiver<object>(this.OnEvent);
        }

        private void OnEvent(object value)
        {
            Hash jsonObject = new Hash();
            // Delegates that read eventValue or eventValueType see the incoming value only while
            // the name arguments and the value property are read here; it is cleared again before
            // Invoke.
            this._eventValue = value;
            JsonBaseUtils.Set(jsonObject, "customEventName", string.Format(this._customEventNameFormat, ArrayUtils.SelectArray<object, PropertyDelegate>(this._customEventNameArgs, PropertyDelegateUtils.Get<object>)));
            JsonBaseUtils.Set(jsonObject, "value", PropertyDelegateUtils.GetOrDefault<object>(this._valueProperty, null));
            this._eventValue = null;
            base.Invoke(jsonObject);
        }

        public object eventValue
        {
            get
            {
                return this._eventValue;
            }
        }

        public string eventValueType
        {
            get
            {
                // Gives the type name of the current value, e.g. "Int32" for a boxed int, or
                // "Null" outside an event.
                return ((this._eventValue != null) ? this._eventValue.GetType().Name : "Null");
            }
        }
    }
}
