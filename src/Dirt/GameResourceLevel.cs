using System.Collections.Generic;

namespace Vellatix.Dirt
{
	/// <summary>
	/// Level counter: the level follows the experience counter (sourceValue) through the level
	/// table. With manualLevelUp the server keeps the level, and hasLevelUp tells that the
	/// experience already reaches a higher one that the player may claim.
	/// </summary>
	public class GameResourceLevel : GameCounter
	{
		int _storedLevel;

		public new CounterLevelInfo info
		{
			get { return (CounterLevelInfo)base.info; }
		}

		public int sourceValue
		{
			get { return info.expInfo.GetCount(); }
		}

		/// <summary>
		/// The highest level whose exp the experience reaches, no higher than maxLevel.
		/// </summary>
		public int reachedLevel
		{
			get
			{
				var value = sourceValue;
				var result = 0;
				foreach (var level in info.levels)
				{
					if (level.exp <= value && level.level > result && (info.maxLevel <= 0 || level.level <= info.maxLevel))
						result = level.level;
				}
				return result;
			}
		}

		public override int count
		{
			get { return info.manualLevelUp ? _storedLevel : reachedLevel; }
		}

		public bool hasLevelUp
		{
			get { return reachedLevel > count; }
		}

		public CounterLevelData currentLevelData
		{
			get { return GetLevelData(count); }
		}

		public CounterLevelData nextLevelData
		{
			get { return GetLevelData(count + 1); }
		}

		/// <summary>
		/// The experience at which the current level starts.
		/// </summary>
		public int minSourceValue
		{
			get
			{
				var data = currentLevelData;
				return data != null ? data.exp : 0;
			}
		}

		public CounterLevelData[] rewardedLevels
		{
			get { return Filter(l => l.rewards.Length > 0 || l.unlockedItems.Length > 0); }
		}

		public CounterLevelData[] bonusLevels
		{
			get { return Filter(l => LinqReplacement.Any(l.bonuses, b => b.value > 0)); }
		}

		public CounterLevelData GetLevelData(int level)
		{
			foreach (var data in info.levels)
			{
				if (data.level == level)
					return data;
			}
			return null;
		}

		CounterLevelData[] Filter(System.Func<CounterLevelData, bool> predicate)
		{
			var result = new List<CounterLevelData>();
			foreach (var data in info.levels)
			{
				if (predicate(data))
					result.Add(data);
			}
			return result.ToArray();
		}

		protected override void Refresh(bool reset, ServerProfileData data)
		{
			_storedLevel = data.GetInt32(GetItemKey("count"), 0);
		}
	}
}
