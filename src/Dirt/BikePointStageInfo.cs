/*
 * Defines one stage of a slot: its owning slot, index, scene, reward items, levels and prev/next
 * stage links. Both GetEntry implementations resolve to the same stage entry, so the stage acts as
 * both completable and reward target.
 */
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class BikePointStageInfo : DBItem, IRewardableSource, ICompletable, IRewardableTarget, IUnique
	{
		[NotNullField, DBItemMetaField]
		public BikePointSlotInfo slotInfo;
		
		/// <summary>
		/// Compared with the slot's currentStageIndex to decide whether this stage was rewarded.
		/// </summary>
		[DBItemMetaField]
		public int index;
		
		[NotNullField, DBItemMetaField]
		public RideSceneInfo sceneInfo;
		
		[NotNullField, DBItemMetaField]
		public CustomRewardData[] rewardItems;
		
		[NotNullField, DBItemMetaField]
		public BikePointLevelInfo[] levels;

		[Header ("Auto")]
		public BikePointStageInfo prev;
		
		[Header ("Auto")]
		public BikePointStageInfo next;
		
		CustomRewardData[] IRewardableSource.rewardItems {
			get {
				return rewardItems;
			}
		}
		
		ICompletableEntry ICompletable.GetEntry ()
		{
			return AppModules.GetInstance<BikeLevelPoints> ().GetStageEntry (this);
		}
		
		IRewardableTargetEntry IRewardableTarget.GetEntry ()
		{
			return AppModules.GetInstance<BikeLevelPoints> ().GetStageEntry (this);
		}

		
		string IUnique.name {
			get {
				return this.name;
			}
		}
	}
}
