/*
 * Lets the player buy a rider suit style through ProfileInventory's UpgradeItem.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewRiderSuitStyleInfo: GUIDBItemView
	{
		public RiderSuitStyleInfo styleInfo
		{ get { return GetItem<RiderSuitStyleInfo>(); } }
		
        public void Buy()
        {
            AppModules.GetInstance<ProfileInventory>().UpgradeItem(styleInfo, true);
        }
	}
}
