/*
 * Database item for a game case: its free unlock time in seconds, its full instant-unlock price,
 * and required non-empty lists of division and reward options.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	[DBTextureInfo]
	[DBText("Title")]
	public class GameCaseInfo : DBItem {
		[DBItemMetaField] public float freeUnlockTimer;
		[DBItemMetaField] public PaymentData unlockFullPrice;
		[NotNullField, NotEmptyFiled] [DBItemMetaField] public GameCaseDivisionData[] divisions;
		[NotNullField, NotEmptyFiled] [DBItemMetaField] public GameCaseRewardData[] rewards;
	}
}
