/*
 * Database definition of a tutorial ranked level: its scene, bot count, track and length, unlock
 * price and locks, and currency rewards.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	/// <summary>
	/// Обучающий уровень соревнования
	/// </summary>
	public class TutorialRankedLevelInfo : DBItem, ICompletable, ILockable, IPriceable, IUnique, IPlayableInfo {		
		[DBItemMetaField]
		public int index;
		
		[DBItemMetaField, NotNullField]
		public RideSceneInfo sceneInfo;

		[DBItemMetaField]
		public int botsCount;

		[DBItemMetaField, NotNullField]
		public string track;
		
		[DBItemMetaField]
		public int trackLength;

		[DBItemMetaField, NotNullField]
		public PaymentData price;

		[DBItemMetaField, NotNullField]
		public ItemLockData[] lockItems;

		[DBItemMetaField, NotNullField]
		public CurrencyRewardData[] rewardCurrencies;

		PaymentData IPriceable.price { get { return price; } }
		ItemLockData[] ILockable.lockItems { get { return lockItems; } }

		/// <summary>
		/// Both explicit interface methods go through the shared TutorialRankedLevels module;
		/// GetEntry returns this level's entry, which supplies the completion state.
		/// </summary>
		IPlayableModuleBase IPlayableInfo.GetModule() { 
			return AppModules.GetInstance<TutorialRankedLevels>();
		}
		
		ICompletableEntry ICompletable.GetEntry() {
			return AppModules.GetInstance<TutorialRankedLevels>().GetItemEntry(this);
		}
	}
}
