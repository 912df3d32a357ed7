/*
 * Profile state for one upgrade level of a bike. On Reload it marks itself as upgraded when the
 * owning bike's current level is past this upgrade's index, or when the upgrade is free.
 */
namespace Vellatix.Dirt
{
    public class BikeUpgradeEntry : DBItemEntry<BikeUpgradeInfo>, IUpgradableEntry
    {
        public readonly ProfileBikeEntry bikeEntry;

        private bool _upgraded;
        private readonly UpgradeSlotEntry[] _slots;

        public BikeUpgradeEntry(BikeUpgradeInfo info, ProfileBikeEntry bikeEntry) : base(info)
        {
            this.bikeEntry = bikeEntry;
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
            // Strict comparison: a currentLevel of 2 marks indices 0 and 1 as upgraded, but not
            // index 2.
            _upgraded = bikeEntry.currentLevel > info.index || UpgradableUtils.IsFreeUpgrade(info);
        }
    }
}
