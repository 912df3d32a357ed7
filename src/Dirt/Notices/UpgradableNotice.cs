/*
 * Item notices for suits and upgradable items. SuitNotice and SuitStylesNotice add up what a
 * separate upgrade notice reports for a suit's styles. SuitNotice also counts the suit itself when
 * it is non-upgraded, and the next profile upgrade when useUpgrades is set. UpgradableNotice
 * scores one item from its entry.
 */
namespace Vellatix.Dirt.Notices
{
	public class SuitNotice:ItemNotice
	{
		[UnityEngine.SerializeField]
		ItemNoticeInfo _upgradeNotice;
		public bool useUpgrades;

		public override int GetNoticesCount(DBItem item)
		{
			RiderSuitInfo info=(RiderSuitInfo)item;
			ProfileInventory playerInventory=AppModules.GetInstance<ProfileInventory>();
			ItemNotice notice=(AppModules.GetInstance<GameNotices>()).GetItemNotice(_upgradeNotice);
			// A non-upgraded suit is counted as a whole, and its styles are not looked at.
			if(info.IsNonUpgraded())
			{
				return notice.GetNoticesCount(info);
			}
			int result=0;
			if(useUpgrades)
			{
				RiderSuitUpgradeInfo userUpgrade=info.GetProfileUprade();
				if(userUpgrade.next!=null)
				{
					// Example: if the next upgrade reports 1 and three styles report 1 each, the
					// total is 4.
					result+=notice.GetNoticesCount(userUpgrade.next);
				}
			}
			foreach(RiderSuitStyleInfo style in info.GetStyles())
			{
				result+=notice.GetNoticesCount(style);
			}
			return result;
		}
	}

	public class SuitStylesNotice:ItemNotice
	{
		[UnityEngine.SerializeField]
		ItemNoticeInfo _upgradeNotice;

		public override int GetNoticesCount(DBItem item)
		{
			RiderSuitInfo info=(RiderSuitInfo)item;
			ItemNotice notice=(AppModules.GetInstance<GameNotices>()).GetItemNotice(_upgradeNotice);
			int result=0;
			foreach(RiderSuitStyleInfo style in info.GetStyles())
			{
				result+=notice.GetNoticesCount(style);
			}
			return result;
		}
	}

	public class UpgradableNotice:ItemNotice
	{
		public override int GetNoticesCount(DBItem item)
		{
			var upgradable=(IUpgradable)item;
			var entry=upgradable.GetEntry();
			if(entry.upgraded)
			{
				return 0;
			}
			// An item that is ready to upgrade, with all required upgrades done, counts as one
			// notice, and its slots are not counted.
			if(entry.CanUpgrade() && upgradable.requiredUpgrades.All(u=>u.IsUpgraded()))
			{
				return 1;
			}
			if(upgradable.installMode)
			{
				return entry.slots.Count(s=>s.canInstall);
			}
			return 0;
		}

		/// <summary>
		/// Follows the same branches as GetNoticesCount but uses Any for slots, so it stops at the
		/// first installable slot.
		/// </summary>
		public override bool HasNotices(DBItem item)
		{
			var upgradable=(IUpgradable)item;
			var entry=upgradable.GetEntry();
			if(entry.upgraded)
			{
				return false;
			}
			if(entry.CanUpgrade() && upgradable.requiredUpgrades.All(u=>u.IsUpgraded()))
			{
				return true;
			}
			if(upgradable.installMode)
			{
				return entry.slots.Any(s=>s.canInstall);
			}
			return false;
		}
	}
}
