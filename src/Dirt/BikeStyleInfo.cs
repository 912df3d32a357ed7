/*
 * Database item for one style option of a bike: its price, upgrade cost items, prerequisite
 * upgrades and an index. The index selects this style's bit in the owning bike's styles mask.
 * Explicit interface members expose these fields to the shared upgrade, pricing and uniqueness
 * code. GetEntry resolves the matching profile entry through the ProfileBikes module.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
    [DBScriptableObject("Color", typeof(ColorInfo))]
    [DBScriptableObject("Obj", typeof(ObjectRefInfo))]
    public class BikeStyleInfo : DBItem, IUpgradable, IPriceable, IUnique
    {
        [NotNullField]
        [DBItemMetaField]
        public BikeInfo bike;
        [DBItemMetaField]
        [NotNullField]
        public PaymentData price;

        [Header("Auto")]
        [DBItemMetaField]
        public bool installMode;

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

        PaymentData IPriceable.price
        {
            get { return price; }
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
            // Entries exist only for styles of bikes that ProfileBikes registered in its Awake.
            return AppModules.GetInstance<ProfileBikes>().GetStyleEntry(this);
        }

        string IUnique.name
        {
            get { return base.name; }
        }
    }
}
