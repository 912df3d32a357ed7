/*
 * Exposes a part's required-upgrade record for binding: whether it is required and which bike
 * upgrade it names.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewBikePartRequiredUpgrade: GUIItemView
	{
		public BikePartRequiredUpgrade upgradeData
		{ get { return GetItem<BikePartRequiredUpgrade>(); } }
		
		public bool isRequired
		{ get { return upgradeData.isRequired; } }

		public BikeUpgradeInfo upgradeInfo
		{ get { return upgradeData.upgradeInfo; } }
	
	}
}
