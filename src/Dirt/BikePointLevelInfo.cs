/*
 * Holds the configuration of one point level: its slot and stage, its position, bike power
 * requirement, scene, locks, price, rewards, point rules, allowed bikes and prev/next links.
 * Explicit interface members expose these fields to the generic lock, price, reward and uniqueness
 * systems. Lookups of the module and the entry go through the BikeLevelPoints instance in
 * AppModules. The Header groups split the fields into Import and Auto.
 */
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class BikePointLevelInfo : DBItem, ICompletable, ILockable, IPlayableInfo, ICurrencyRewardableSource, IRewardableSource, IPriceable, IUnique
	{
		[Header("Auto")]
		[NotNullField, DBItemMetaField]
		public BikePointSlotInfo slotInfo;

		[Header("Import")]
		[NotNullField, DBItemMetaField]
		public BikePointStageInfo stageInfo;
		
		/// <summary>
		/// Compared with the slot's currentLevelIndex by the level entry, so it must count levels
		/// across the whole slot.
		/// </summary>
		[Header("Auto")]
		[DBItemMetaField]
		public int index;
		
		[Header("Auto")]
		[DBItemMetaField]
		public int localIndex;
		
		[Header("Import")]
		[DBItemMetaField]
		public int minBikePower;
		
		[Header("Auto")]
		[NotNullField, DBItemMetaField]
		public RideSceneInfo sceneInfo;

		[Header("Auto")]
		[NotNullField, DBItemMetaField]
		public ItemLockData[] lockItems;
		
		[Header("Import")]
		[NotNullField, DBItemMetaField]
		public PaymentData price;
		
		[Header("Import")]
		[NotNullField, DBItemMetaField]
		public CustomRewardData[] rewardItems;
		
		[Header("Import")]
		[NotNullField, DBItemMetaField]
		public CurrencyRewardData[] rewardCurrencies;

		/// <summary>
		/// Has no interface accessor; only rewardCurrencies is exposed through
		/// ICurrencyRewardableSource.
		/// </summary>
		[NotNullField, DBItemMetaField]
		public CurrencyRewardData[] rewardCurrenciesPerPlace;

		/// <summary>
		/// Read by the level entry's pointsPerPlace, and pointsToComplete sets the points a
		/// completed level reports.
		/// </summary>
		[Header("Import")]
		[NotNullField, DBItemMetaField]
		public int[] pointsPerPlace;
		
		[Header("Import")]
		[DBItemMetaField]
		public int pointsToComplete;

		[Header("Auto")]
		[NotNullField, DBItemMetaField]
		public BikeInfo[] bikes;

		/// <summary>
		/// prev and next have no DBItemMetaField attribute, unlike the fields above.
		/// </summary>
		[Header("Auto")]
		public BikePointLevelInfo prev;
		
		[Header("Auto")]
		public BikePointLevelInfo next;
		
		
		ItemLockData[] ILockable.lockItems {
			get {
				return lockItems;
			}
		}
		
		CustomRewardData[] IRewardableSource.rewardItems {
			get {
				return rewardItems;
			}
		}

		CurrencyRewardData[] ICurrencyRewardableSource.rewardCurrencies {
			get {
				return rewardCurrencies;
			}
		}
		
		PaymentData IPriceable.price {
			get {
				return price;
			}
		}

		IPlayableModuleBase IPlayableInfo.GetModule ()
		{
			return AppModules.GetInstance<BikeLevelPoints> ();
		}
		
		/// <summary>
		/// The entry comes from the module's item registry, which Init fills through AddItemEntry.
		/// </summary>
		ICompletableEntry ICompletable.GetEntry ()
		{
			return AppModules.GetInstance<BikeLevelPoints> ().GetItemEntry (this);
		}
		
		string IUnique.name {
			get {
				return this.name;
			}
		}

	}
}
