/*
 * Database item defining how parts of one type and division are generated: candidate part infos
 * and style receipts, stat and perk ranges per rarity, upgrade levels with the price and
 * blueprints for a maximum upgrade, and the blueprint received on disassembly.
 */
using UnityEngine;
namespace Vellatix.Dirt
{
    public class BikePartReceiptInfo : DBItem
    {
        [Header("Import")]
        [NotNullField]
        [NotEmptyFiled]
        [DBItemMetaField]
        public BikePartType partType;
        [NotNullField]
        [DBItemMetaField]
        public GameDivisionInfo divisionInfo;
        [NotNullField]
        [NotEmptyFiled]
        public BikePartInfo[] parts;
        [NotNullField]
        public BikePartStyleReceiptInfo[] styleReceipts;
        [NotNullField]
        [NotEmptyFiled]
        [DBItemMetaField]
        public BikePartReceiptStatData[] stats;
        [NotNullField]
        [NotEmptyFiled]
        [DBItemMetaField]
        public BikePartReceiptPerkData[] perks;
        [NotNullField]
        [NotEmptyFiled]
        public float[] upgradeLevels;
        [NotNullField]
        public PaymentData upgradeMaxPrice;
        [NotNullField]
        public ReceiptBlueprintData[] upgradeMaxBlueprints;
        [NotNullField]
        [DBItemMetaField]
        public BikeBlueprintInfo disassembleBlueprint;
        /// <summary>
        /// The Header labels split these fields into Import and Auto groups in the Unity inspector;
        /// levels and models belong to the Auto group.
        /// </summary>
        [Header("Auto")]
        [NotNullField]
        [NotEmptyFiled]
        [DBItemMetaField]
        public BikePartReceiptLevelData[] levels;
        [NotNullField]
        [NotEmptyFiled]
        [DBItemMetaField]
        public BikePartReceiptModelData[] models;
    }
}
