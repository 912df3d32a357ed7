/*
 * Pairs a rarity with its numeric perk value.
 */
using System;

namespace Vellatix.Dirt {
	[Serializable]
	public class PerkRarityData {
		[DBItemMetaField, NotNullField] public ItemRarityInfo rarityInfo;
		[DBItemMetaField] public float value;
	}
}
