/*
 * Binds a view to one serialized SettingInfo and exposes its title and typed values. While the
 * view is enabled, it refreshes its bindings when the global settingChanged event reports that
 * same setting.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIViewSettingInfo : GUIView
	{
		[SerializeField]
		SettingInfo _info;

		public SettingInfo info { get { return _info; } }

		public string title
		{
			get { return _info.GetTitle(); }
		}

		public bool boolValue
		{
			get { return _info.boolean; }
		}

		public string textValue
		{
			get { return _info.text; }
		}

		public float singleValue
		{
			get { return _info.single; }
		}

		public int int32Value
		{
			get { return _info.int32; }
		}

		public DBItem itemValue
		{
			get { return _info.item; }
			set { _info.item = value; }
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
			if (_info == info)
				OnBehaviourUpdated();
		}

		public void G_ChangeBool()
		{
			// Any refresh of this view comes through OnSettingChanged, not from this method.
			_info.boolean = !_info.boolean;
		}
	}
}
