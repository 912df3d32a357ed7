/*
 * Tracks one stage in a slot. It creates the stage's level entries and links to the neighbouring
 * stage entries. Its rewarded state comes from the slot's currentStageIndex, and its completed
 * state from its levels.
 */
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class BikePointStageEntry : DBItemEntry<BikePointStageInfo>, ICompletableEntry, IRewardableTargetEntry
	{
		public readonly BikePointSlotEntry slotEntry;
		public readonly BikePointLevelEntry[] levels;
		
		/// <summary>
		/// Set by Initialize and left null for the first and last stages.
		/// </summary>
		public BikePointStageEntry prevEntry;
		public BikePointStageEntry nextEntry;
		
		private bool _rewarded;
		
		public BikePointStageEntry (BikePointStageInfo info, BikePointSlotEntry slotEntry) : base (info)
		{
			this.slotEntry = slotEntry;
			levels = info.levels.SelectArray (l => new BikePointLevelEntry (l, this));
		}
		
		public bool rewarded {
			get {
				return _rewarded;
			}
		}
		
		public RideSceneInfo sceneInfo {
			get {
				// Uses the slot's scene, not the stage info's own sceneInfo field.
				return info.slotInfo.sceneInfo;
			}
		}
		
		public bool canPlay {
			get {
				// The previous stage only needs its levels completed, not its reward claimed.
				return prevEntry == null || prevEntry.completed;
			}
		}
		
		public bool completed {
			get {
				// True for a stage with no levels.
				return levels.All (l => l.completed);
			}
		}
		
		ICompletable ICompletableEntry.info {
			get {
				return info;
			}
		}
		
		public bool hasReward {
			get {
				return completed && !rewarded;
			}
		}
		
		IRewardableTarget IRewardableTargetEntry.info {
			get {
				return info;
			}
		}
		
		public void Reload (ServerProfileData data)
		{
			// Example: a currentStageIndex of 2 marks stages with index 0 and 1 as rewarded.
			_rewarded = slotEntry.currentStageIndex > info.index;
			
			levels.ForEach (l => l.Reload (data));
			
		}
		
		/// <summary>
		/// Needs all stage entries registered in the module first, otherwise the lookups return
		/// null.
		/// </summary>
		public void Initialize (BikeLevelPoints module)
		{
			if (info.prev != null) {
				prevEntry = module.GetStageEntry (info.prev);
			}
			
			if (info.next != null) {
				nextEntry = module.GetStageEntry (info.next);
			}
		}
	}
}
