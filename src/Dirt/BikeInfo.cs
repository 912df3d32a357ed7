/*
 * A database item describing one bike: its source model, level range, enabled flag, bike type,
 * quality, price, attributes, upgrade costs, required upgrades and bike power. The same fields are
 * exposed through explicit interface implementations, so code working with priced, attributed,
 * upgradable or unique items reads this data through those interfaces.
 */
using System.Collections.Generic;

using Vellatix;
using Midnight.DB;
using Midnight.Bikes;

using UnityEngine;

namespace Vellatix.Dirt {
    [DBText("Title")]
    public class BikeInfo : DBItem, IAttributable, IBikeAttributable, IUpgradable, IPriceable, IUnique {


        //auto
        [NotNullField, DBItemMetaField]
        public BikeSourceModelInfo sourceInfo;
        [DBItemMetaField]
        public int minLevel, maxLevel;


        //manual
        public int index;
        public int localIndex;
        [DBItemMetaField]
        public bool enabled;


        //import
        [DBItemMetaField]
        public BikeTypeInfo bikeType;
        [Header("Import"), NotNullField, DBItemMetaField]
        public ItemQuality quality;
        [Header("Import"), NotNullField, DBItemMetaField]
        public PaymentData price;


        [Header("Auto"), DBItemMetaField]
        public int bikePower;


        [Header("Import"), NotNullField, DBItemMetaField]
        public AttributeValueData[] attributes;


        [Header("Import"), NotNullField, DBItemMetaField]
        public UpgradeCostData[] upgradeItems;
        [Header("Auto"), NotNullField, DBItemMetaField, PolymorphValue(typeof(IUpgradable))]
        public DBItem[] requiredUpgrades;


        PaymentData IPriceable.price {
            get {
                return price;
            }
        }

        IEnumerable<AttributeValueData> IAttributable.attributes {
            get {
                return attributes;
            }
        }

        int IBikeAttributable.bikePower {
            get {
                return bikePower;
            }
        }


        /// <summary>
        /// Install mode is a constant false here, not a stored field.
        /// </summary>
        bool IUpgradable.installMode {
            get {
                return false;
            }
        }

        UpgradeCostData[] IUpgradable.upgradeItems {
            get {
                return upgradeItems;
            }
        }

        /// <summary>
        /// Required upgrades are stored as plain DBItem references and cast to IUpgradable each
        /// time this property is read.
        /// </summary>
        IEnumerable<IUpgradable> IUpgradable.requiredUpgrades {
            get {
                return LinqReplacement.Cast<IUpgradable>( requiredUpgrades );
            }
        }

        /// <summary>
        /// The entry is not stored on the item; it is looked up by this bike in the ProfileBikes
        /// module instance.
        /// </summary>
        IUpgradableEntry IUpgradable.GetEntry() {
            return AppModules.GetInstance<ProfileBikes>().GetBikeEntry( this );
        }

        /// <summary>
        /// The unique name is the inherited DBItem name.
        /// </summary>
        string IUnique.name {
            get {
                return base.name;
            }
        }
    }

}
