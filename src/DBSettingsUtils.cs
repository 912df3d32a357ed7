using Vellatix.Private;

namespace Vellatix
{
	/// <summary>
	/// Keeps DBItem.settings in the Registry.
	/// </summary>
	public static class DBSettingsUtils
	{
		/// <summary>
		/// Marks the settings as changed; save writes them to PlayerPrefs at once, otherwise they
		/// are written by Registry.SaveAll (on pause and quit).
		/// </summary>
		public static void UpdateSettings(this DBItem item, bool save = false)
		{
			Registry.SetChanged(item.settingsKey);
			if (save)
			{
				Registry.Save(item.settingsKey, false);
			}
		}

		/// <summary>
		/// Writes the settings and PlayerPrefs to disk now.
		/// </summary>
		public static void ForseSaveSettings(this DBItem item)
		{
			Registry.Save(item.settingsKey, true);
		}

		/// <summary>
		/// Drops unsaved changes and reads the settings again.
		/// </summary>
		public static void ReloadSettings(this DBItem item)
		{
			Registry.Reload(item.settingsKey);
		}
	}
}
