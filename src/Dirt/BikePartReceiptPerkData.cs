/*
 * Serializable perk entry for one rarity: the perk receipt it uses plus base, random and upgrade
 * float values, with rarity and receipt required to be non-null.
 */
using System;
namespace Vellatix.Dirt
{
    [Serializable]
    public class BikePartReceiptPerkData
    {
        [NotNullField]
        [DBItemMetaField]
        public ItemRarityInfo rarity;
        [NotNullField]
        [DBItemMetaField]
        public PerkReceiptInfo perkReceipt;
        [DBItemMetaField]
        public float baseValue;
        [DBItemMetaField]
        public float randomValue;
        [DBItemMetaField]
        public float upgradeValue;
    }
}
