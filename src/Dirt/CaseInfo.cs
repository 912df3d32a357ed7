/*
 * Plain configuration for a case with no behaviour of its own. It holds an index, a price, a
 * multiplePrice with multipleCount, cooldowns, a counter reference, reward slot sets, default
 * rewards and two ads targets.
 */
using UnityEngine;
using Vellatix.Json;
using Vellatix.Dirt.Ads;

namespace Vellatix.Dirt
{
	[DBText ("Title")]
	public class CaseInfo : DBItem
	{
		[NotNullField, DBItemMetaField]
		public int index;
		
		[ NotNullField, DBItemMetaField]
		public PaymentData price;
		
		[DBItemMetaField]
		public float attemptCooldown;
		
		[NotNullField, DBItemMetaField]
		public PaymentData multiplePrice;
		
		[DBItemMetaField]
		public int multipleCount;

		[NotNullField, DBItemMetaField]//кол-во повторений кейса
		public GameCounterInfo maxCountInfo;
		
		[DBItemMetaField]
		public float refreshCooldown;

		[NotNullField, DBItemMetaField]
		public GameCaseSlotsData[] rewards;
		
		[DBItemMetaField]
		public float refreshSlotsCooldown;
		
		[NotNullField, DBItemMetaField]
		public GameCaseRewardsInfo defaultRewards;
		
		[DBItemMetaField]
		public AdsTargetInfo skipNextUsageCooldownAds;
		
		[DBItemMetaField]
		public AdsTargetInfo freeCaseAds;
	}
}
