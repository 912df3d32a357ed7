/*
 * Serializable entry tying a rarity to the concrete part info and style used for it; all three
 * must be set.
 */
using System;

namespace Vellatix.Dirt
{
    [Serializable]
    public class BikePartReceiptModelData
    {
        [NotNullField]
        [DBItemMetaField]
        public ItemRarityInfo rarityInfo;
        [NotNullField]
        [DBItemMetaField]
        public BikePartInfo partInfo;
        [NotNullField]
        [DBItemMetaField]
        public BikePartStyleInfo styleInfo;
    }
}
