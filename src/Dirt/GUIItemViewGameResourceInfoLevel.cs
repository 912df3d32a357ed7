/*
 * Item view for a levelled game resource that derives level progress from the counter's source
 * value. OnUpdateItem fetches the level counter for the current counter info, and the properties
 * compute thresholds and clamped progress ratios from it; OnClear drops it.
 */
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewGameResourceInfoLevel : GUIItemViewGameCounterInfo
	{
		GameResourceLevel _level;

		public int sourceValue
		{
			get
			{
				return _level.sourceValue;
			}
		}

		public float sourceValueProgress
		{
			get
			{
				// Same ratio as currentLevelProgress: experience gained inside the current level
				// over that level's span.
				return Mathf.InverseLerp(0f, currentLevelDletaExp, currentLevelExp);
			}
		}

		public CounterLevelData[] levels
		{
			get
			{
				return _level.info.levels;
			}
		}

		public CounterLevelData[] rewardedLevels
		{
			get
			{
				return _level.rewardedLevels;
			}
		}

		public CounterLevelData[] bonusLevels
		{
			get
			{
				return _level.bonusLevels;
			}
		}

		public CounterLevelData currentLevel
		{
			get
			{
				return _level.currentLevelData;
			}
		}

		public CounterLevelData nextLevel
		{
			get
			{
				return _level.nextLevelData;
			}
		}

		public bool hasNextLevel
		{
			get
			{
				return nextLevel != null;
			}
		}

		public bool currentLevelHasBonus
		{
			get
			{
				// True only when at least one of the current level's bonuses has a positive value.
				return currentLevel.bonuses.Any(b => b.value > 0);
			}
		}

		public int nextLevelExp
		{
			get
			{
				// On the last level there is no next level, so the current level's exp is the
				// target.
				return hasNextLevel ? nextLevel.exp : currentLevel.exp;
			}
		}

		public float nextLevelProgress
		{
			get
			{
				// Progress from zero toward the next threshold, clamped to 0..1 by InverseLerp;
				// e.g. sourceValue 150 with nextLevelExp 300 gives 0.5.
				return Mathf.InverseLerp(0f, nextLevelExp, sourceValue);
			}
		}

		public CounterLevelData currentLevelOrFirstBonus
		{
			get
			{
				// If the current level grants no positive bonus, the first bonus level is used
				// instead, or null when there are none.
				return currentLevelHasBonus
					? currentLevel
					: bonusLevels.FirstOrDefault()
					;
			}
		}

		public int currentLevelStartExp
		{
			get
			{
				return _level.minSourceValue;
			}
		}

		public int currentLevelExp
		{
			get
			{
				return sourceValue - currentLevelStartExp;
			}
		}

		public int currentLevelDletaExp
		{
			get
			{
				return nextLevelExp - currentLevelStartExp;
			}
		}

		public float currentLevelProgress
		{
			get
			{
				// Example: minSourceValue 100, next threshold 300, sourceValue 180 gives 80 over a
				// span of 200, so 0.4. A zero span yields 0.
				return Mathf.InverseLerp(0f, currentLevelDletaExp, currentLevelExp);
			}
		}

		protected override void OnUpdateItem()
		{
			base.OnUpdateItem();
			_level = GameCountersUtils.GetCounter<GameResourceLevel>(counterInfo);
		}

		protected override void OnClear()
		{
			base.OnClear();
			_level = null;
		}
	}
}
