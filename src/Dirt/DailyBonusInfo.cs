/*
 * Database definition of a daily bonus: its cooldown, slot list, currency, counter and ads
 * targets, plus lock items exposed through ILockable for unlock checks.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class DailyBonusInfo : DBItem, ILockable
	{
		[DBItemMetaField]
		public float bonusCooldown;
		
		[DBItemMetaField][NotNullField]
		public DailyBonusSlotInfo[] slots;
		
		[DBItemMetaField][NotNullField]
		public ScoreCounterInfo bonusCurrency;
		
		[DBItemMetaField][NotNullField]
		public GameCounterInfo bonusValueInfo;
		
		[DBItemMetaField][NotNullField]
		public Vellatix.Dirt.Ads.AdsTargetInfo bonusAds;
		
		[DBItemMetaField][NotNullField]
		public ItemLockData[] lockItems;
		
		ItemLockData[] ILockable.lockItems { get { return lockItems; } }
	}
}
