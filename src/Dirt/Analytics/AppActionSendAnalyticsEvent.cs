/*
 * App action that sends its configured analytics event through AnalyticsManager with an empty
 * payload when started.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt.Analytics
{
	public class AppActionSendAnalyticsEvent : AppAction 
	{
		public AnalyticsEventInfo				eventInfo;


		protected override void OnStartAction()
		{
			Send(new Json.Hash());
		}

		/// <summary>
		/// Can also be called directly with a custom payload.
		/// </summary>
		public void Send(IDictionary<string, object> jsonObject)
		{
			AppModules.GetInstance<AnalyticsManager>()
				.Send(eventInfo, jsonObject);
		}
	}
}
