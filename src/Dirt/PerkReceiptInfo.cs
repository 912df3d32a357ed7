/*
 * Database item listing candidate perks, each paired with a float probability; the list must be
 * non-null and non-empty.
 */
using System;
using UnityEngine;
namespace Vellatix.Dirt
{
    public class PerkReceiptInfo : DBItem
    {
        [NotEmptyFiled]
        [NotNullField]
        [DBItemMetaField]
        public PerkReceiptItemData[] items;
    }

    [Serializable]
    public class PerkReceiptItemData
    {
        [NotNullField]
        [DBItemMetaField]
        public PerkInfo perkInfo;
        [DBItemMetaField]
        public float probability;
    }
}
