/*
 * Database definition of a daily-bonus slot holding its reward list.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class DailyBonusSlotInfo : DBItem
	{
		[DBItemMetaField]
		public DailyBonusRewardData[] rewards;
	}
}
