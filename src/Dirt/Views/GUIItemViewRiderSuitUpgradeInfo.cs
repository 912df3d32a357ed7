/*
 * Describes one step of a rider suit's upgrade chain, with its neighbours, and whether it is the
 * step to do next.
 */
using UnityEngine;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewRiderSuitUpgradeInfo: GUIDBItemView
	{
		public RiderSuitUpgradeInfo upgradeInfo
		{ get { return GetItem<RiderSuitUpgradeInfo>(); } }
		
		public RiderSuitInfo suitInfo
		{ get { return upgradeInfo.suit; } }
		
		public RiderSuitUpgradeInfo prevUpgrade
		{ get { return upgradeInfo.prev; } }

		public RiderSuitUpgradeInfo nextUpgrade
		{ get { return upgradeInfo.next; } }

		public bool isCurrentUpgrade
		{
			// This step is current when it is not done, the suit itself is upgraded, and the
			// previous step is done or this is the first step.
			get { return UpgradableUtils.IsNonUpgraded(upgradeInfo) && UpgradableUtils.IsUpgraded(suitInfo) && (prevUpgrade == null || UpgradableUtils.IsUpgraded(prevUpgrade)); }
		}
	 }
}
