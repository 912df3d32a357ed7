/*
 * Assigns a fixed database item as the value of the given setting when started.
 */
using Vellatix.Composition;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionSetSettingsItem : AppAction
	{
		public AppSettingInfo settingInfo;
		public DBItem valueItem;

		protected override void OnStartAction()
		{
			settingInfo.item = valueItem;
		}
	}
}
