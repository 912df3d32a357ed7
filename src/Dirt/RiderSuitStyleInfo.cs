/*
 * Database record for one style of a rider suit, with a price, upgrade costs and prerequisite
 * upgrades, exposed through the upgrade, price and unique-name interfaces. The ProfileRiders
 * module supplies its progress entry.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	[DBScriptableObject("Obj", typeof(ObjectRefInfo))]
	public class RiderSuitStyleInfo : DBItem, IUpgradable, IPriceable, IUnique
	{
		[Header("Auto")]
		[DBItemMetaField] public int index = 0;

		[NotNullField][DBItemMetaField] public RiderSuitInfo suit = null;
		[NotNullField][DBItemMetaField] public PaymentData price = null;
		[Header("Auto")]
		[DBItemMetaField] public bool installMode = false;
		[Header("Import")]
		[NotNullField][DBItemMetaField] public UpgradeCostData[] upgradeItems = null;

		[Header("Auto")]
		[NotNullField, DBItemMetaField, PolymorphValue(typeof(IUpgradable))]
		public DBItem[] requiredUpgrades = null;

		PaymentData IPriceable.price
		{
			get { return price; }
		}

		/// <summary>
		/// Unlike RiderSuitInfo, which always reports false, a style reads its install-mode flag
		/// from data.
		/// </summary>
		bool IUpgradable.installMode { get { return installMode; } }

		UpgradeCostData[] IUpgradable.upgradeItems { get { return upgradeItems; } }
		System.Collections.Generic.IEnumerable<IUpgradable> IUpgradable.requiredUpgrades { get { return requiredUpgrades.Cast<IUpgradable>(); } }

		IUpgradableEntry IUpgradable.GetEntry()
		{
			// The entry is looked up from the profile module on every call and is not cached here.
			return AppModules.GetInstance<ProfileRiders>().GetStyleEntry(this);
		}

		string IUnique.name { get { return name; } }
	}
}
