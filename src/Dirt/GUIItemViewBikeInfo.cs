/*
 * Wraps a bike item for the UI by combining its static data with the player's ProfileBikes entry
 * to report attributes, power and upgrade state. Every property is computed afresh on each read,
 * since the class keeps no fields.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewBikeInfo: GUIDBItemView
	{
		public BikeInfo bike
		{ get { return GetItem<BikeInfo>(); } }

		public ProfileBikeEntry bikeEntry
		{ get { return AppModules.GetInstance<ProfileBikes>().GetBikeEntry(bike); } }
		
		public ItemQuality quality
		{ get { return bike.quality; } }
		
		public BikeUpgradeInfo[] upgrades
		{ get { return BikeInfoUtils.GetUpgrades(bike); } }
		
		public ReadOnlyCollection<AttributeValueData> attributes
		{ get { return bikeEntry.attributes.AsReadOnly(); } }

		public BikeUpgradeInfo nextUpgrade
		{ get {
				// Returns the first upgrade that IsNonUpgraded reports as not done. It is null
				// once every upgrade is done or when the list is empty.
				return upgrades.FirstOrDefault(UpgradableUtils.IsNonUpgraded);
			} }
		
		public bool hasNextUpgrade
		{ get { return nextUpgrade != null; } }
		
		public bool canUpgrade
		{ get { return hasNextUpgrade && UpgradableUtils.CanUpgrade(nextUpgrade); } }
		
		/// <summary>
		/// Materials count only after the bike itself is upgraded, and only if at least one slot on
		/// any part reports canInstall.
		/// </summary>
		public bool canInstallMaterials
		{ get { return UpgradableUtils.IsUpgraded(bike) && bikeEntry.parts.Any(p => p.slots.Any(s => s.canInstall)); } }
		
		/// <summary>
		/// Until the bike itself is upgraded, the bike is the target. After that the target is the
		/// next upgrade, which is null when none remain.
		/// </summary>
		public IUpgradable bikeUpgradeTarget
		{
			get
			{
				IUpgradable upgradeTarget = null; 
				
				if(UpgradableUtils.IsUpgraded(bike))
				{
					upgradeTarget = this.nextUpgrade;
				}
				else
				{
					upgradeTarget = bike;
				}
				
				return upgradeTarget;
			}
		}
		
		/// <summary>
		/// True while the bike itself is not yet upgraded or an upgrade step remains.
		/// </summary>
		public bool hasUpgrade
		{ get { return UpgradableUtils.IsNonUpgraded(bike) || nextUpgrade != null; } }
		
		public int currentPower
		{ get { return bikeEntry.bikePower; } }
	}
}
