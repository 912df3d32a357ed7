/*
 * Sends one event whose payload maps each PropertyData name to the current value of its property
 * delegate, read when Send is called.
 */
using UnityEngine;
using System;
using Vellatix.Json;

namespace Vellatix.Dirt.Analytics
{
	public class AnalyticsEventEmitterWithProperties : AnalyticsEventEmitter
	{
		public PropertyData[]						propertiesData;


		public void Send()
		{
			var data = new Json.Hash();

			propertiesData.ForEach(p => data.Set(p.name, p.property.Get<object>()));

			Invoke(data);
		}


		[Serializable]
		public class PropertyData
		{
			public string					name;
			public PropertyDelegate			property;
		}
	}
}
