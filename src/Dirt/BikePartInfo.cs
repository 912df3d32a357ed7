/*
 * Defines one bike part as a database item: its owning bike and part type, price, attribute
 * values, upgrade costs, per-slot data and links to neighbouring parts. The explicit interface
 * members hand these fields to the pricing, attribute, bike-power, upgrade and uniqueness
 * contracts. Per-profile state is not stored here but looked up through the ProfileBikes module.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
	[DBPrefab]
	public class BikePartInfo : DBItem, IBikeAttributable, IUpgradable, IAttributable, IPriceable, IUnique
	{
		[Header("Auto"), NotNullField, DBItemMetaField]
		public BikeInfo bike;
		[NotNullField, DBItemMetaField]
		public BikePartTypeInfo type;
		[DBItemMetaField]
		public BikePartType partType;
		[Header("Import"), NotNullField, DBItemMetaField]
		public PaymentData price;
		/// <summary>
		/// Unlike bike and type, next and prev carry no NotNullField, so either may be unset.
		/// </summary>
		[Header("Auto"), DBItemMetaField]
		public BikePartInfo next;
		[Header("Auto"), DBItemMetaField]
		public BikePartInfo prev;
		[Header("Auto"), DBItemMetaField]
		public int bikePower;
		[Header("Import"), NotNullField, DBItemMetaField]
		public AttributeValueData[] attributes;
		[Header("Import"), NotNullField, DBItemMetaField]
		public UpgradeCostData[] upgradeItems;
		[Header("Auto"), NotNullField, DBItemMetaField]
		public BikePartSlotData[] slotsData;
		/// <summary>
		/// Stored as DBItem so it serializes; PolymorphValue restricts entries to IUpgradable, and
		/// the Cast below throws on enumeration if one is not.
		/// </summary>
		[Header("Auto"), NotNullField, DBItemMetaField, PolymorphValue(typeof(IUpgradable))]
		public DBItem[] requiredUpgrades;
		/// <summary>
		/// BikePartTypeEntry sorts a type's parts by this value, so it fixes each part's level
		/// position.
		/// </summary>
		[Header("Auto"), DBItemMetaField]
		public int index;
		[Header("Auto"), DBItemMetaField]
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
		    get { return requiredUpgrades.Cast<IUpgradable>(); }
		}

		/// <summary>
		/// Each call asks the ProfileBikes module instance for the entry matching this part.
		/// </summary>
		IUpgradableEntry IUpgradable.GetEntry()
		{
		    return AppModules.GetInstance<ProfileBikes>().GetBikePartEntry(this);
		}

		string IUnique.name
		{
		    get { return base.name; }
		}
	}

	/// <summary>
	/// Per-slot power, price, attributes and bike power for a part.
	/// </summary>
	[Serializable]
	public class BikePartSlotData
	{
		[NotNullField, DBItemMetaField]
		public float slotPower;
		
		[NotNullField, DBItemMetaField]
		public PaymentData price;
		
		[NotNullField, DBItemMetaField]
		public AttributeValueData[] attributes;
		
		[NotNullField, DBItemMetaField]
		public int bikePower;
	}
}
