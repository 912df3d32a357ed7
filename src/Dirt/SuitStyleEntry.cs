/*
 * Profile entry for one suit style. It holds the upgrade slots built from its info and an upgraded
 * flag that Reload recomputes: true when the owning suit's styles mask marks this style or the
 * upgrade is free.
 */
namespace Vellatix.Dirt
{
	public class SuitStyleEntry : DBItemEntry<RiderSuitStyleInfo>, IUpgradableEntry
	{
		public readonly ProfileSuitEntry suitEntry;

		private readonly UpgradeSlotEntry[] _slots;

		private bool _upgraded = false;

		public SuitStyleEntry(RiderSuitStyleInfo info, ProfileSuitEntry suitEntry) : base(info)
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
			_upgraded = (suitEntry.IsStyleUpgraded(this, suitEntry.stylesMask) || UpgradableUtils.IsFreeUpgrade(info));
		}
	}
}
