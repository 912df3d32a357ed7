/*
 * Database record for one level of a rider suit's upgrade chain. It links to its suit, and to
 * neighbouring levels through next and prev. It carries attributes, a price, upgrade costs and
 * prerequisites for the upgrade, attribute, price and unique-name interfaces.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class RiderSuitUpgradeInfo : DBItem, IUpgradable, IAttributable, IPriceable, IUnique
	{
		[NotNullField][DBItemMetaField] public RiderSuitInfo suit = null;
		[Header("Auto")]
		[DBItemMetaField] public RiderSuitUpgradeInfo next = null;
		[Header("Auto")]
		[DBItemMetaField] public RiderSuitUpgradeInfo prev = null;

		[Header("Import")]
		[NotNullField][DBItemMetaField] public AttributeValueData[] attributes = null;
		[Header("Import")]
		[NotNullField][DBItemMetaField] public PaymentData price = null;
		[Header("Import")]
		[NotNullField][DBItemMetaField] public UpgradeCostData[] upgradeItems = null;
		[Header("Auto")]
		[NotNullField, DBItemMetaField, PolymorphValue(typeof(IUpgradable))]
		public DBItem[] requiredUpgrades = null;
		/// <summary>
		/// The level's position in the chain. SuitUpgradeEntry treats the level as done when the
		/// suit entry's currentLevel exceeds it; for example, currentLevel 2 covers indices 0 and
		/// 1.
		/// </summary>
		[Header("Auto")]
		[DBItemMetaField] public int index = 0;
		[Header("Auto")]
		[DBItemMetaField] public bool installMode = false;
		[DBItemMetaField] public bool enabled = true;

		PaymentData IPriceable.price
		{
			get { return price; }
		}

		IEnumerable<AttributeValueData> IAttributable.attributes
		{
			get { return attributes; }
		}

		bool IUpgradable.installMode { get { return installMode; } }
		UpgradeCostData[] IUpgradable.upgradeItems { get { return upgradeItems; } }
		IEnumerable<IUpgradable> IUpgradable.requiredUpgrades { get { return requiredUpgrades.Cast<IUpgradable>(); } }

		IUpgradableEntry IUpgradable.GetEntry()
		{
			return AppModules.GetInstance<ProfileRiders>().GetUpgradeEntry(this);
		}

		string IUnique.name { get { return name; } }
	}
}
