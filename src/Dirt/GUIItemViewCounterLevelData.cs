/*
 * Item view for one level of a counter. It derives the level's experience threshold, ownership and
 * current status from the level data and the parent's GameResourceLevel counter. It also gathers
 * the level's rewards, unlocks and bonuses into a single list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vellatix.Dirt
{
	public class GUIItemViewCounterLevelData : GUIItemView
	{
		List<object> _rewardsCache = new List<object>();

		public CounterLevelData levelData
		{
			get { return this.GetItem<CounterLevelData>(); }
		}

		public CounterLevelInfo parent
		{
			get { return levelData.parent; }
		}

		public GameResourceLevel parentCounter
		{
			get { return parent.GetCounter<GameResourceLevel>(); }
		}

		public CustomRewardData[] rewards
		{
			get { return levelData.rewards; }
		}

		public LevelBonusData[] bonuses
		{
			get { return levelData.bonuses; }
		}

		public DBItem[] unlocks
		{
			get { return levelData.unlockedItems; }
		}

		/// <summary>
		/// A read-only view over the cache, so it reflects each rebuild without copying.
		/// </summary>
		public ReadOnlyCollection<object> allRewards
		{
			get { return _rewardsCache.AsReadOnly(); }
		}

		public int exp
		{
			get { return levelData.exp; }
		}

		public int currentExp
		{
			get { return parentCounter.sourceValue; }
		}

		/// <summary>
		/// For example, a current experience of 120 against a threshold of 100 gives true. Equality
		/// also counts as reached.
		/// </summary>
		public bool hasLevel
		{
			get { return currentExp >= exp; }
		}

		public bool isCurrent
		{
			get { return parentCounter.currentLevelData == levelData; }
		}

		public int index
		{
			get { return levelData.level; }
		}

		#region GUIItemView
		/// <summary>
		/// Rebuilt on each item update in a fixed order: rewards, then unlocks, then bonuses. A
		/// null array would make AddRange throw.
		/// </summary>
		protected override void OnUpdateItem()
		{
			_rewardsCache.Clear();
			_rewardsCache.AddRange(rewards);
			_rewardsCache.AddRange(unlocks);
			_rewardsCache.AddRange(bonuses);
		}
		#endregion
	}
}
