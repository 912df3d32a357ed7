/*
 * Describes a bike point level's place within its stage and slot for display. Indices are shifted
 * to start at one, first and last flags compare the level with the ends of the stage's or slot's
 * level arrays, and the current level is the first uncompleted one in each, so the isCurrent flags
 * are false once every level there is completed.
 */
using UnityEngine;

using Vellatix.Json;

using MelonyUtils = Vellatix.Dirt.LinqReplacement;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewBikePointLevelInfo : GUIDBItemView
	{
		public BikePointLevelInfo levelInfo
		{
			get { return this.GetItem<BikePointLevelInfo>(); }
		}

		public BikePointStageInfo stageInfo
		{
			get { return levelInfo.stageInfo; }
		}

		public BikePointSlotInfo slotInfo
		{
			get { return levelInfo.slotInfo; }
		}

		public int index
		{
			// For example, index 0 becomes 1; localIndex and stageIndex use the same shift.
			get { return levelInfo.index + 1; }
		}

		public int localIndex
		{
			get { return levelInfo.localIndex + 1; }
		}

		public int stageIndex
		{
			get { return stageInfo.index + 1; }
		}

		public BikePointLevelInfo prevLevel
		{
			get { return levelInfo.prev; }
		}

		public BikePointLevelInfo nextLevel
		{
			get { return levelInfo.next; }
		}

		public bool isFirstInStage
		{
			get { return stageInfo.levels.FirstOrDefault() == levelInfo; }
		}

		public bool isLastInStage
		{
			get { return stageInfo.levels.LastOrDefault() == levelInfo; }
		}

		public bool isFirstInSlot
		{
			get { return slotInfo.levels.FirstOrDefault() == levelInfo; }
		}

		public bool isLastInSlot
		{
			get { return slotInfo.levels.LastOrDefault() == levelInfo; }
		}

		public BikePointLevelInfo currentLevelInStage
		{
			get { return stageInfo.levels.FirstOrDefault(l => l.IsUncompleted()); }
		}

		public bool isCurrentInStage
		{
			get { return currentLevelInStage == levelInfo; }
		}

		public BikePointLevelInfo currentLevelInSlot
		{
			get { return slotInfo.levels.FirstOrDefault(l => l.IsUncompleted()); }
		}

		public bool isCurrentInSlot
		{
			get { return currentLevelInSlot == levelInfo; }
		}
	}
}
