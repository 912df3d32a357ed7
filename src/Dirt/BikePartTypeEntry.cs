/*
 * Tracks a profile's progress on one part type of one bike. The constructor builds an entry per
 * part, sorted by index, and a storage key from the bike and type names. Reload reads the current
 * level and mask from server profile data and then reloads every part. Until Reload runs, the
 * level is 0.
 */
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class BikePartTypeEntry : DBItemEntry<BikePartTypeInfo>
	{
		public readonly ProfileBikeEntry bikeEntry;
		public readonly BikePartEntry[] parts;

		private readonly int _defaultLevel;
		private readonly string _baseKey;
		private int _currentLevel;
		private int _currentMask;

		public BikePartTypeEntry(BikePartTypeInfo info, ProfileBikeEntry bikeEntry) : base(info)
		{
			this.bikeEntry = bikeEntry;

			parts = BikeInfoUtils.GetParts(bikeEntry.info, info).Select(i => new BikePartEntry(i, this)).ToArraySorted(i => i.info.index);
			_defaultLevel = parts.GetDefaultLevel();
			_baseKey = GetItemKey(bikeEntry.info.name, info.name);
		}

		public int currentLevel
		{
		    get { return _currentLevel; }
		}

		public int currentMask
		{
		    get { return _currentMask; }
		}

		public bool fullyUpgraded
		{
		    // Levels are 1-based. With 3 parts, level 3 is the last part and level 4 is fully
		    // upgraded.
		    get { return _currentLevel > parts.Length; }
		}

		public BikePartEntry currentPartEntry
		{
		    // At level 0 this is null, and nextPartEntry is parts[0].
		    get { return parts.ElementAtOrDefault(_currentLevel - 1); }
		}

		public BikePartEntry nextPartEntry
		{
		    get { return parts.ElementAtOrDefault(_currentLevel); }
		}

		protected override string itemKey
		{
		    get { return _baseKey; }
		}

		public void Reload(ServerProfileData data)
		{
			// Max keeps the level from dropping below the default derived from the parts.
			_currentLevel = Mathf.Max(data.GetInt32(GetItemKey("currentLevel")), _defaultLevel);
			_currentMask = data.GetInt32(GetItemKey("currentMask"));
			parts.ForEach(i => i.Reload(data));
		}
	}
}
