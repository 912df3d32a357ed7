/*
 * Base for components that forward a payload to the AnalyticsEvent on the same GameObject;
 * subclasses hook their own triggers and call Invoke.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.Dirt.Analytics
{
	[RequireComponent(typeof(AnalyticsEvent))]
	public class AnalyticsEventEmitter : MonoBehaviour
	{
		AnalyticsEvent			_event;


		void Awake()
		{
			_event = GetComponent<AnalyticsEvent>();

			// Init runs after _event is resolved, so overrides can set themselves up in Awake.
			Init();
		}

		protected virtual void Init()
		{ }

		public void Invoke()
		{
			Invoke(new Dictionary<string, object>(0));
		}

		public void Invoke(IDictionary<string, object> jsonObject)
		{
			_event.Send(jsonObject);
		}
	}
}
