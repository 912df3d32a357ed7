/*
 * Shows a bike point stage's level count, completion count and neighbours, and claims its reward
 * through the BikeLevelPoints module.
 */
using System;

using UnityEngine;

using Vellatix.Json;

using MelonyUtils = Vellatix.Dirt.LinqReplacement;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewBikePointStageInfo : GUIDBItemView
	{
		public BikePointStageInfo stageInfo
		{
			get { return this.GetItem<BikePointStageInfo>(); }
		}

		public int index
		{
			get { return stageInfo.index + 1; }
		}

		public BikePointLevelInfo[] levels
		{
			get { return stageInfo.levels; }
		}

		public int levelCount
		{
			get { return levels.Length; }
		}

		public int completedLevelCount
		{
			get { return levels.Count(l => l.IsCompleted()); }
		}

		public BikePointStageInfo prevStage
		{
			get { return stageInfo.prev; }
		}

		public BikePointStageInfo nextStage
		{
			get { return stageInfo.next; }
		}

		public bool isFirstInSlot
		{
			// A stage with no previous stage counts as first in its slot, and one with no next
			// stage as last.
			get { return prevStage == null; }
		}

		public bool isLastInSlot
		{
			get { return nextStage == null; }
		}

		public BikePointLevelInfo currentLevel
		{
			// With levels A and B where only A is done, B is returned; with both done, B is
			// returned as well.
			get { return levels.FirstOrDefault(l => l.IsUncompleted()) ?? levels.LastOrDefault(); }
		}

		public void GetReward()
		{
			AppModules.GetInstance<BikeLevelPoints>().ReleaseStageReward(stageInfo);
		}
	}
}
