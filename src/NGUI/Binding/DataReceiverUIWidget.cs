using System;
using System.Collections.Generic;
using Vellatix.Binding;

namespace Vellatix.NGUI.Binding
{
	/// <summary>
	/// Copies a bound value (value) into a widget member (widgetProperty, e.g. a UILabel's text)
	/// and raises receiverUpdated.
	/// </summary>
	public class DataReceiverUIWidget : DataReceiver
	{
		public PropertyDelegate value;
		public PropertyDelegate widgetProperty;

		public event Action receiverUpdated;

		protected override bool Init()
		{
			return value.Initialize<object>() && widgetProperty.Initialize<object>() && widgetProperty.canWrite;
		}

		protected override IEnumerable<object> GetDataSources()
		{
			yield return value.GetTarget();
		}

		protected override void OnUpdateReceiver()
		{
			widgetProperty.Set(value.Get<object>());

			var handler = receiverUpdated;
			if (handler != null)
			{
				handler();
			}
		}
	}
}
