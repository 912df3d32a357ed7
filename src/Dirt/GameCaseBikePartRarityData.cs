/*
 * One rarity option and its probability in a bike part case reward.
 */
using System;

namespace Vellatix.Dirt {
	[Serializable]
	public class GameCaseBikePartRarityData {
		[DBItemMetaField, NotNullField] public ItemRarityInfo rarityInfo;
		[DBItemMetaField] public float probability;
	}
}
