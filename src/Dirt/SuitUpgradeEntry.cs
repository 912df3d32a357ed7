/*
 * Profile entry for one suit upgrade level. It holds the slots built from its info and an upgraded
 * flag that Reload sets when the suit's current level is past this level's index or the upgrade is
 * free.
 */
namespace Vellatix.Dirt
{
	public class SuitUpgradeEntry : DBItemEntry<RiderSuitUpgradeInfo>, IUpgradableEntry
	{
		public readonly ProfileSuitEntry suitEntry;

		private readonly UpgradeSlotEntry[] _slots;

		private bool _upgraded = false;

		public SuitUpgradeEntry(RiderSuitUpgradeInfo info, ProfileSuitEntry suitEntry) : base(info)
		{
			this.suitEntry = suitEntry;

			_slots = UpgradableUtils.CreateSlots(info);
		}

		IUpgradable IUpgradableEntry.info
		{
			get { return info; }
		}

		public bool upgraded
		{
			get { return _upgraded; }
		}

		public UpgradeSlotEntry[] slots
		{
			get { return _slots; }
		}

		public void Reload(ServerProfileData data)
		{
			_upgraded = (suitEntry.currentLevel > info.index || UpgradableUtils.IsFreeUpgrade(info));
		}
	}
}
