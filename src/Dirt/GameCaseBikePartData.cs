/*
 * A bike part case reward with a required, non-empty list of rarity chances.
 */
using System;

namespace Vellatix.Dirt {
	[Serializable]
	public class GameCaseBikePartData : GameCaseRewardData {
		[DBItemMetaField, NotNullField, NotEmptyFiled] public GameCaseBikePartRarityData[] rarities;
	}
}
