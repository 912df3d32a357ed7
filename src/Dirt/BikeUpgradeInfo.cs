/*
 * Prefab-backed database item describing one upgrade level of a bike. It is linked to its
 * neighbours through next and prev, and carries attribute values, a bike power figure, a price,
 * upgrade cost items and prerequisite upgrades. Its index is compared with the bike's current
 * level to decide whether the upgrade is owned. Explicit interface members expose the fields to
 * the shared upgrade, pricing and attribute code. GetEntry looks up the profile entry in
 * ProfileBikes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
    [DBPrefab]
    public class BikeUpgradeInfo : DBItem, IUpgradable, IBikeAttributable, IPriceable, IUnique, IAttributable
    {
        [Header("Auto")]
        [NotNullField]
        [DBItemMetaField]
        public BikeInfo bike;

        [Header("Auto")] [DBItemMetaField] public BikeUpgradeInfo next;

        [Header("Auto")] [DBItemMetaField] public BikeUpgradeInfo prev;

        [Header("Import")]
        [NotNullField]
        [DBItemMetaField]
        public AttributeValueData[] attributes;

        [Header("Import")]
        [DBItemMetaField]
        public int bikePower;

        [Header("Import")]
        [NotNullField]
        [DBItemMetaField]
        public PaymentData price;

        [Header("Import")]
        [NotNullField]
        [DBItemMetaField]
        public UpgradeCostData[] upgradeItems;

        [Header("Auto")]
        [NotNullField]
        [DBItemMetaField]
        [PolymorphValue(typeof(IUpgradable))]
        public DBItem[] requiredUpgrades;

        [Header("Auto")]
        [DBItemMetaField]
        public int index;

        [Header("Auto")]
        [DBItemMetaField]
        public bool installMode;

        [DBItemMetaField]
        public bool enabled = true;

        PaymentData IPriceable.price
        {
            get { return price; }
        }

        IEnumerable<AttributeValueData> IAttributable.attributes
        {
            get { return attributes; }
        }

        int IBikeAttributable.bikePower
        {
            get { return bikePower; }
        }

        bool IUpgradable.installMode
        {
            get { return installMode; }
        }
        
        UpgradeCostData[] IUpgradable.upgradeItems
        {
            get { return upgradeItems; }
        }

        IEnumerable<IUpgradable> IUpgradable.requiredUpgrades
        {
            // Cast fails while enumerating if any element does not implement IUpgradable.
            get { return requiredUpgrades.Cast<IUpgradable>(); }
        }

        IUpgradableEntry IUpgradable.GetEntry()
        {
            // Entries exist only for upgrades of bikes registered in ProfileBikes.Awake.
            return AppModules.GetInstance<ProfileBikes>().GetUpgradeEntry(this);
        }

        string IUnique.name
        {
            get { return base.name; }
        }
    }
}
