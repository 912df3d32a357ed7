/*
 * Serializable stat entry for one rarity: the stat it sets plus base, random and upgrade float
 * values, with rarity and stat required to be non-null.
 */
using System;
namespace Vellatix.Dirt
{
    [Serializable]
    public class BikePartReceiptStatData
    {
        [NotNullField]
        [DBItemMetaField]
        public ItemRarityInfo rarity;
        [NotNullField]
        [DBItemMetaField]
        public StatInfo stat;
        [DBItemMetaField]
        public float baseValue;
        [DBItemMetaField]
        public float randomValue;
        [DBItemMetaField]
        public float upgradeValue;
    }
}
