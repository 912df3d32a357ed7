/*
 * Shows a bike point slot's bike, stages and levels with the player's progress through them, and
 * opens its menu. Progress comes from the slot entry kept by the BikeLevelPoints module; when the
 * entry has no current level or stage, the last one is shown instead.
 */
using UnityEngine;

using Vellatix.Json;

using MelonyUtils = Vellatix.Dirt.LinqReplacement;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewBikePointSlotInfo : GUIDBItemView
	{
		public BikePointSlotInfo slotInfo
		{
			get { return this.GetItem<BikePointSlotInfo>(); }
		}

		public BikePointSlotEntry slotEntry
		{
			get { return AppModules.GetInstance<BikeLevelPoints>().GetSlotEntry(slotInfo); }
		}

		public BikeInfo bikeInfo
		{
			get { return slotInfo.bike; }
		}

		public BikePointStageInfo[] stages
		{
			get { return slotInfo.stages; }
		}

		public BikePointLevelInfo[] levels
		{
			get { return slotInfo.levels; }
		}

		public BikePointLevelInfo currentLevel
		{
			get
			{
				var currentLevel = slotEntry.currentLevel;
				return currentLevel == null ? lastLevel : currentLevel.info;
			}
		}

		public BikePointLevelInfo lastLevel
		{
			get { return levels.LastOrDefault(); }
		}

		public BikePointStageInfo currentStage
		{
			get
			{
				var currentStage = slotEntry.currentStage;
				return currentStage == null ? lastStage : currentStage.info;
			}
		}

		public BikePointStageInfo lastStage
		{
			get { return stages.LastOrDefault(); }
		}

		public void ShowMenu()
		{
			// Opens the map on the slot's first level, then asks BikeLevelPoints for the slot
			// menu.
			AppModules.GetInstance<GUIGame>().ShowMap(slotInfo.levels.First());
			AppModules.GetInstance<BikeLevelPoints>().ShowSlotMenu(slotInfo);
		}
	}
}
