/*
 * Builds a flat list of markers for a bike point slot's track and picks the one to focus.
 * UpdatePoints, run whenever the item updates, lays out each stage as a number, its levels and
 * then the stage itself. currentPoint passes GameUtils.GetFirst, in that order, a stage completed
 * but not yet rewarded, the first uncompleted level and the last stage.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using UnityEngine;

using Vellatix.Json;

using MelonyUtils = Vellatix.Dirt.LinqReplacement;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewBikeSlotPoints : GUIDBItemView
	{
		private readonly List<object> _points = new List<object>();

		public BikePointSlotInfo slotInfo
		{
			get { return this.GetItem<BikePointSlotInfo>(); }
		}

		public BikePointSlotEntry slotEntry
		{
			get { return AppModules.GetInstance<BikeLevelPoints>().GetSlotEntry(slotInfo); }
		}

		public BikePointStageInfo[] stages
		{
			get { return slotInfo.stages; }
		}

		public BikePointLevelInfo[] levels
		{
			get { return slotInfo.levels; }
		}

		public BikePointStageInfo currentStage
		{
			get
			{
				// Not the stage being played: the first stage completed but not yet rewarded, or
				// null.
				var stage = slotEntry.stages.FirstOrDefault(s => s.completed && !s.rewarded);
				return stage == null ? null : stage.info;
			}
		}

		public BikePointStageInfo lastStage
		{
			get { return stages.LastOrDefault(); }
		}

		public BikePointLevelInfo currentLevel
		{
			get { return levels.FirstOrDefault(l => l.IsUncompleted()); }
		}

		public BikePointLevelInfo lastLevel
		{
			get { return levels.LastOrDefault(); }
		}

		public ReadOnlyCollection<object> points
		{
			get { return _points.AsReadOnly(); }
		}

		public DBItem currentPoint
		{
			get { return GameUtils.GetFirst<DBItem>(currentStage, currentLevel, lastStage); }
		}

		protected override void OnUpdateItem()
		{
			UpdatePoints();
		}

		public void UpdatePoints()
		{
			_points.Clear();
			var index = 0;
			foreach (var stage in stages)
			{
				// For two stages with two levels each the list reads 1, L1, L2, S1, 2, L3, L4, S2;
				// numbering starts at one.
				_points.Add(++index);
				_points.AddRange(stage.levels);
				_points.Add(stage);
			}
		}
	}
}
