/*
 * Item view over one setting entry that reads its typed values and writes the bool or item value
 * with a forced save. While enabled it listens to the global setting-changed event and, for its
 * own setting, refreshes bindings and raises its changed event.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewSettingInfo : GUIItemView
	{
		/// <summary>
		/// Raised after bindings refresh when this view's setting reports a change.
		/// </summary>
		public event Action changed;

		public SettingInfo info
		{
			get
			{
				return GetItem<SettingInfo>();
			}
		}

		public bool boolValue
		{
			get
			{
				return info.boolean;
			}

			set
			{
				info.boolean = value;
				// Each write forces a settings save immediately.
				DBSettingsUtils.ForseSaveSettings(info);
			}
		}

		public string textValue
		{
			get
			{
				return info.text;
			}
		}

		public float singleValue
		{
			get
			{
				return info.single;
			}
		}

		public int int32Value
		{
			get
			{
				return info.int32;
			}
		}

		public DBItem itemValue
		{
			get
			{
				return info.item;
			}

			set
			{
				info.item = value;
				DBSettingsUtils.ForseSaveSettings(info);
			}
		}

		void OnEnable()
		{
			SettingInfo.settingChanged += OnSettingChanged;
		}

		void OnDisable()
		{
			SettingInfo.settingChanged -= OnSettingChanged;
		}

		void OnSettingChanged(SettingInfo info)
		{
			// The event is global, so changes to other settings are filtered out by identity.
			if(this.info == info)
			{
				OnBehaviourUpdated();
				CommonUtils.SafeInvoke(changed);
			}
		}

		public void G_ChangeBool()
		{
			// Goes through the setter, so the toggle is saved as well.
			boolValue = !boolValue;
		}
	}
}
