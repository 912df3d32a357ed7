/*
 * Sums, over every style of the suit held by RiderCustomizationPositions, the count that the
 * configured upgrade ItemNotice reports. It returns 0 when the customization, rider data or suit
 * info is missing, or when the suit is non-upgraded.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class CurrentRiderSuitStylesNotice:GameNotice
	{
		[SerializeField]
		ItemNoticeInfo _upgradeNotice;

		public override int GetNoticesCount()
		{
			int result=0;
			RiderCustomizationPositions customization=RiderCustomizationPositions.instance;
			if(customization==null || customization.riderData==null)
			{
				return result;
			}
			RiderSuitInfo info=customization.riderData.info;
			if(info==null || info.IsNonUpgraded())
			{
				return result;
			}
			ItemNotice notice=(AppModules.GetInstance<GameNotices>()).GetItemNotice(_upgradeNotice);
			foreach(RiderSuitStyleInfo style in info.GetStyles())
			{
				result+=notice.GetNoticesCount(style);
			}
			return result;
		}
	}
}
