/*
 * Sends an analytics event named after the setting's item when the view hides with a different
 * item than it had when shown. SendEvent can also be called directly.
 */
using Vellatix.Dirt.Analytics;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt.Views
{
	public class GUIViewAnalyticsSettingChange : GUIView
	{
		public SettingInfo settingInfo;
		public AnalyticsEventInfo eventInfo;

		private DBItem _startItem;

		protected override void OnShow ()
		{
			_startItem = settingInfo.item;
		}

		protected override void OnHide ()
		{
			if (_startItem != settingInfo.item) {
				SendEvent ();
			}
		}

		public void SendEvent ()
		{
			var hash = new Hash ();
			hash.Set ("customEventName", settingInfo.item.name);

			AppModules.GetInstance<AnalyticsManager> ().Send (eventInfo, hash);
		}
	}
}
