/*
 * Base component for an analytics backend. SendEvent logs the event under the platform's debug
 * settings and hands it to PlatformSendEvent, which subclasses implement by switching on
 * eventType. The resource and design methods are virtual and only log here.
 */
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt.Analytics
{
	public abstract class AnalyticsPlatform : MonoBehaviour, IDebuggable
	{
		[SerializeField]
		DebugSettings						_debugSettings;

		AnalyticsPlatformInfo				_info;


		public AnalyticsPlatformInfo		info 
		{
			get { return _info; }
		}

		public DebugSettings				debugSettings
		{
			get
			{
				return _debugSettings;
			}
		}
		
		
		void Awake()
		{
			_info = this.GetDBItem<AnalyticsPlatformInfo>();
		}

		public bool SendEvent(AnalyticsEventData eventData)
		{
			this.LogFormat(_info, "Analytics event of {0}\nType: \"{1}\"; Name: \"{2}\"; Value: \"{3}\"; Options: {4}",
			               _info.name, eventData.eventType, eventData.eventName, eventData.eventValue, eventData.options.ToPrintQuery());

			return PlatformSendEvent(eventData);
		}

		/// <summary>
		/// Subclasses call this for eventType values they do not handle, which logs a warning.
		/// </summary>
		protected void UnknownEventType(AnalyticsEventData eventData)
		{
			this.LogWarningFormat(info, "Platform {0} can't send event with type \"{1}\"", info.name, eventData.eventType);
		}

		/// <summary>
		/// Return true when the event was handled; AnalyticsManager.Send passes this value back to
		/// its caller.
		/// </summary>
		protected abstract bool PlatformSendEvent(AnalyticsEventData eventData);

		/// <summary>
		/// Currency earned (source) or spent (sink); platforms without resource events only log.
		/// </summary>
		public virtual void SendSourceEvent(string eventName, GameCurrencyInfo currency, int count, string contextItem)
		{
			this.LogFormat(info, "Platform {0} has no resource events: source {1}", info.name, eventName);
		}

		public virtual void SendSinkEvent(string eventName, GameCurrencyInfo currency, int count, string contextItem)
		{
			this.LogFormat(info, "Platform {0} has no resource events: sink {1}", info.name, eventName);
		}

		public virtual void SendDesignEvent(string eventName, object value)
		{
			this.LogFormat(info, "Platform {0} has no design events: {1}", info.name, eventName);
		}
	}
}
