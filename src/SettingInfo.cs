using System;
using Vellatix.Json;

namespace Vellatix
{
	/// <summary>
	/// One setting of the app: a single value (bool, number, text or DB item) kept in the item's
	/// settings under "value", with the default fields used until a value is written. A DB item is
	/// stored by its name, so text reads a stored item's name.
	/// </summary>
	public class SettingInfo : DBItem
	{
		private const string valueKey = "value";

		/// <summary>
		/// Raised on every write of any setting.
		/// </summary>
		public static event Action<SettingInfo> settingChanged;

		public bool defaultBoolean;
		public int defaultInt32;
		public float defaultSingle;
		public string defaultText;
		public DBItem defaultItem;

		public bool writed
		{
			get { return settings.ContainsKey(valueKey); }
		}

		public bool boolean
		{
			get { return settings.GetBool(valueKey, defaultBoolean); }
			set { Write(value); }
		}

		public int int32
		{
			get { return settings.GetInt32(valueKey, defaultInt32); }
			set { Write(value); }
		}

		public float single
		{
			get { return settings.GetSingle(valueKey, defaultSingle); }
			set { Write(value); }
		}

		public string text
		{
			get { return settings.GetString(valueKey, defaultItem != null ? defaultItem.name : defaultText); }
			set { Write(value); }
		}

		public DBItem item
		{
			get { return GetItem<DBItem>(); }
			set { Write(value == null ? null : value.name); }
		}

		/// <summary>
		/// The stored item if it is a T, else null; the default item until one is written.
		/// </summary>
		public T GetItem<T>() where T : DBItem
		{
			return writed ? DB.GetItem<T>(settings.GetString(valueKey)) : defaultItem as T;
		}

		private void Write(object value)
		{
			settings[valueKey] = value;
			this.UpdateSettings();
			CommonUtils.SafeInvoke(settingChanged, this);
		}
	}
}
