/*
 * Serializable pairing of a bike part style with the item rarity it applies to; both fields must
 * be set.
 */
using System;

namespace Vellatix.Dirt
{
    [Serializable]
    public class BikePartRarityStyleData
    {
        [NotNullField]
        [DBItemMetaField]
        public BikePartStyleInfo styleInfo;
        [NotNullField]
        [DBItemMetaField]
        public ItemRarityInfo rarityInfo;
    }
}
