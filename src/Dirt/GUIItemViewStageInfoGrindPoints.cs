/*
 * Lists the grind points whose level belongs to the shown storyline stage.
 */
using System.Linq;

using UnityEngine;

using Vellatix.Json;

using MelonyUtils = Vellatix.Dirt.LinqReplacement;

namespace Vellatix.Dirt
{
	public class GUIItemViewStageInfoGrindPoints : GUIDBItemView
	{
		public StorylineStageInfo stageInfo
		{
			get { return this.GetItem<StorylineStageInfo>(); }
		}

		public GrindPointInfo[] grindPoints
		{
			// Scans every grind point in the database and builds a new array on each read.
			get { return DB.GetItems<GrindPointInfo>().Where(p => p.levelInfo.stageInfo == stageInfo).ToArray(); }
		}
	}
}
