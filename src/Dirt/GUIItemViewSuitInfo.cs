/*
 * Wraps a rider suit item with its profile entry, upgrades, styles and attributes. It works out
 * upgrade state in order: the suit itself first, then its upgrades in list order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewSuitInfo: GUIDBItemView
	{ 
		public RiderSuitInfo suitInfo
		{ get { return GetItem<RiderSuitInfo>(); } }
		
		public ProfileSuitEntry suitEntry
		{ get { return AppModules.GetInstance<ProfileRiders>().GetSuitEntry(suitInfo); } }
		
		public RiderSuitUpgradeInfo[] upgrades
		{ get { return RiderInfoUtils.GetUpgrades(suitInfo); } }
		
		public RiderSuitStyleInfo[] styles
		{ get { return RiderInfoUtils.GetStyles(suitInfo); } }
		
		public ReadOnlyCollection<AttributeValueData> attributes
		{ get { return suitEntry.attributes.AsReadOnly(); } }

		public RiderSuitUpgradeInfo nextUpgrade
		{ get {
				// Returns the first upgrade not yet done, or null when all of them are done.
				return RiderInfoUtils.GetUpgrades(suitInfo).FirstOrDefault(UpgradableUtils.IsNonUpgraded);
			} }
		
		public bool hasNextUpgrade
		{ get { return nextUpgrade != null; } }
		
		/// <summary>
		/// Before the suit is upgraded, the suit is its own target. After that the target is the
		/// next upgrade, which is null when none remain.
		/// </summary>
		public IUpgradable currentUpgradeTarget
		{
			get
			{
				IUpgradable upgradeTarget = null;

				if(UpgradableUtils.IsUpgraded(suitInfo))
				{
					upgradeTarget = this.nextUpgrade;
				}
				else
				{
					upgradeTarget = suitInfo;
				}
				
				return upgradeTarget;
			}
		}
		
		public bool hasUpgrade
		{ get { return UpgradableUtils.IsNonUpgraded(suitInfo) || nextUpgrade != null; } }

		/// <summary>
		/// False when no upgrade remains, because CanUpgrade is then never called.
		/// </summary>
		public bool canUpgrade
		{ get { return hasNextUpgrade && UpgradableUtils.CanUpgrade(nextUpgrade); } }
	}
}
