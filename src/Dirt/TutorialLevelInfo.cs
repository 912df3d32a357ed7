/*
 * Database description of one tutorial level: scene, bike, bot count, track, price, unlock
 * conditions and rewards. Its interface members forward to these fields, while the completion
 * entry and playable module come from the Tutorial module.
 */
namespace Vellatix.Dirt
{
	public class TutorialLevelInfo : DBItem, ICompletable, IPriceable, ILockable
		, IPlayableInfo, IRewardableSource, ICurrencyRewardableSource, IUnique
	{
		[NotNullField, DBItemMetaField] public RideSceneInfo sceneInfo;
		[NotNullField, DBItemMetaField] public BikeInfo bike;
		[DBItemMetaField] public int botsCount;
		/// <summary>
		/// Not a meta field; when set, Tutorial.ExitFromRide opens the scene map after the ride.
		/// </summary>
		public bool backToMap;
		[NotNullField, DBItemMetaField] public string track;
		[DBItemMetaField] public int trackLength;
		[NotNullField, DBItemMetaField] public PaymentData price;
		[NotNullField, DBItemMetaField] public ItemLockData[] lockItems;
		[NotNullField, DBItemMetaField] public CustomRewardData[] rewardItems;
		[NotNullField, DBItemMetaField] public CurrencyRewardData[] rewardCurrencies;

		ICompletableEntry ICompletable.GetEntry()
		{
			return AppModules.GetInstance<Tutorial>().GetItemEntry(this);
		}

		IPlayableModuleBase IPlayableInfo.GetModule()
		{
			return AppModules.GetInstance<Tutorial>();
		}

		PaymentData IPriceable.price { get { return price; } }

		ItemLockData[] ILockable.lockItems { get { return lockItems; } }

		CustomRewardData[] IRewardableSource.rewardItems { get { return rewardItems; } }

		CurrencyRewardData[] ICurrencyRewardableSource.rewardCurrencies { get { return rewardCurrencies; } }

		string IUnique.name { get { return base.name; } }
	}
}
