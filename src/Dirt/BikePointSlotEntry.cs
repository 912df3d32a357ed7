/*
 * Tracks one slot's progress. The slot keeps three counters read from profile data, and these
 * decide the state of every stage and level beneath it. The constructor builds all stage entries
 * and a flat level list. Initialize links the stages together. Reload refreshes the counters and
 * then cascades to the stages.
 */
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class BikePointSlotEntry : DBItemEntry<BikePointSlotInfo>, ICompletableEntry
	{
		/// <summary>
		/// Both arrays keep definition order. Levels come stage by stage, so stages of 2 and 3
		/// levels give 5 levels, with the first stage's levels first.
		/// </summary>
		public readonly BikePointStageEntry[] stages;
		public readonly BikePointLevelEntry[] levels;
		
		private int _currentLevelIndex;
		private int _currentLevelPoints;
		private int _currentStageIndex;
		
		public BikePointSlotEntry (BikePointSlotInfo info) : base (info)
		{
			stages = info.stages.SelectArray (s => new BikePointStageEntry (s, this));
			levels = stages.SelectMany (s => s.levels).ToArray ();
		}
		
		public int currentLevelIndex {
			get {
				return _currentLevelIndex;
			}
		}
		
		public int currentLevelPoints {
			get {
				return _currentLevelPoints;
			}
		}

		public int currentStageIndex {
			get {
				return _currentStageIndex;
			}
		}
		
		public bool canPlay {
			get {
				return stages.Any (s => s.canPlay);
			}
		}
		
		/// <summary>
		/// Needs every stage both completed and rewarded, and is true when there are no stages.
		/// </summary>
		public bool completed {
			get {
				return stages.All (s => s.completed && s.rewarded);
			}
		}
		
		public BikePointLevelEntry currentLevel {
			get {
				// Returns null once every level is completed.
				return levels.FirstOrDefault (l => !l.completed);
			}
		}
		
		public BikePointStageEntry currentStage {
			get {
				return stages.FirstOrDefault (l => !l.rewarded);
			}
		}
		
		ICompletable ICompletableEntry.info {
			get {
				return info;
			}
		}
		
		public void Initialize (BikeLevelPoints module)
		{
			stages.ForEach (s => s.Initialize (module));
		}
		
		public void Reload (ServerProfileData data)
		{
			// Missing keys read as 0. The counters are set before the stages reload because stages
			// and levels read them.
			_currentLevelIndex = data.GetInt32 (GetItemKey ("currentLevel"), 0);
			_currentLevelPoints = data.GetInt32 (GetItemKey ("currentLevelPoints"), 0);
			_currentStageIndex = data.GetInt32 (GetItemKey ("currentStage"), 0);

			stages.ForEach (s => s.Reload (data));
			
		}
	}
}
