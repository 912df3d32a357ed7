using UnityEngine;
using Vellatix.Json;
using Vellatix.Private;

namespace Vellatix
{
	/// <summary>
	/// An item of the game's database: a ScriptableObject asset whose name is its key. Its settings
	/// are a JSON object kept in the Registry under the item's name.
	/// </summary>
	public abstract class DBItem : ScriptableObject
	{
		/// <summary>
		/// The Registry store that holds the settings of every DB item.
		/// </summary>
		internal const string settingsStore = "Settings";

		internal string settingsKey
		{
			get { return settingsStore + "/" + name; }
		}

		/// <summary>
		/// Loaded from the Registry on first use; DBSettingsUtils marks changes and saves them.
		/// </summary>
		public Hash settings
		{
			get { return Registry.Get(settingsKey); }
		}
	}
}
