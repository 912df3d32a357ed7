/*
 * Database definition of a ranked level: its scene, its unlock price and lock items, point and
 * reward tables by place, and the reward counts.
 */
using UnityEngine;


namespace Vellatix.Dirt {
	/// <summary>
	/// Уровень соревнования
	/// </summary>
	public class RankedLevelInfo : DBItem, ILockable, IPriceable, IUnique, IPlayableInfo, IRewardableTarget {		
		/// <summary>
		/// Header is Unity's inspector label; it only groups the fields shown below it in the
		/// editor.
		/// </summary>
		[DBItemMetaField, Header("Auto")]
		public int index;

		[DBItemMetaField]
		public int minBikePower;

		[DBItemMetaField, NotNullField]
		public RideSceneInfo sceneInfo;

		[DBItemMetaField, NotNullField]
		public PaymentData price;

		[DBItemMetaField, NotNullField]
		public ItemLockData[] lockItems;		
		
		[DBItemMetaField, NotNullField]
		public int[] rewardsCountPerPlace;

		[DBItemMetaField, NotNullField]
		public RankedRewardData[] slots;

		[DBItemMetaField, NotNullField]
		public CurrenciesRewardData[] rewardCurrenciesPerPlace;

		/// <summary>
		/// RankedLevelEntry exposes this array and pointsToComplete through IPlayableScoreEntry.
		/// </summary>
		[DBItemMetaField, NotNullField]
		public int[] pointsPerPlace;
		
		[DBItemMetaField]
		public int pointsToComplete;
		
		[DBItemMetaField]
		public int rewardsCount;
		
		
		PaymentData IPriceable.price { get { return price; } }
		ItemLockData[] ILockable.lockItems { get { return lockItems; } }

		/// <summary>
		/// Both explicit interface methods go through the shared RankedLevels module; GetEntry
		/// returns the RankedLevelEntry for this level from it.
		/// </summary>
		IPlayableModuleBase IPlayableInfo.GetModule() { 
			return AppModules.GetInstance<RankedLevels>(); 
		}

		IRewardableTargetEntry IRewardableTarget.GetEntry() {
			return AppModules.GetInstance<RankedLevels>().GetItemEntry(this);
		}
	}
}
