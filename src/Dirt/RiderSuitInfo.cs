/*
 * Database record for a rider suit that exposes its price, attributes, upgrade costs and
 * prerequisite upgrades through the upgrade, attribute, price and unique-name interfaces. Its
 * progress entry is fetched from the ProfileRiders module on each call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class RiderSuitInfo : DBItem, IUpgradable, IAttributable, IPriceable, IUnique
	{
		/// <summary>
		/// Only suits with this flag set appear in RiderSuitInfoUtils.sortedSuits and can become
		/// the default suit.
		/// </summary>
		[DBItemMetaField] public bool enabled = false;

		[Header("Auto")]
		[DBItemMetaField] public int index = 0;

		[DBItemMetaField] public RiderInfo rider = null;
		[DBItemMetaField] public PaymentData price = null;
		[DBItemMetaField] public AttributeValueData[] attributes = null;
		[Header("Import")]
		[NotNullField][DBItemMetaField] public UpgradeCostData[] upgradeItems = null;

		[Header("Auto")]
		[NotNullField, DBItemMetaField, PolymorphValue(typeof(IUpgradable))]
		public DBItem[] requiredUpgrades = null;

		PaymentData IPriceable.price
		{
			get { return price; }
		}

		IEnumerable<AttributeValueData> IAttributable.attributes
		{
			get { return attributes; }
		}

		/// <summary>
		/// A suit itself is never in install mode; styles and upgrade levels read this flag from
		/// data instead.
		/// </summary>
		bool IUpgradable.installMode { get { return false; } }
		UpgradeCostData[] IUpgradable.upgradeItems { get { return upgradeItems; } }
		IEnumerable<IUpgradable> IUpgradable.requiredUpgrades { get { return requiredUpgrades.Cast<IUpgradable>(); } }

		IUpgradableEntry IUpgradable.GetEntry()
		{
			return AppModules.GetInstance<ProfileRiders>().GetSuitEntry(this);
		}

		string IUnique.name { get { return name; } }
	}
}
