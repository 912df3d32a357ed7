/*
 * Profile state for one bike style: it holds upgrade slots built from the style's info. On Reload
 * it marks the style as upgraded when its bit is set in the owning bike's styles mask, or when the
 * style is a free upgrade.
 */
namespace Vellatix.Dirt
{
    public class BikeStyleEntry : DBItemEntry<BikeStyleInfo>, IUpgradableEntry
    {
        public readonly ProfileBikeEntry bikeEntry;

        private bool _upgraded;
        private readonly UpgradeSlotEntry[] _slots;

        public BikeStyleEntry(BikeStyleInfo info, ProfileBikeEntry bikeEntry)
            : base(info)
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
            // Reads stylesMask from bikeEntry, so the owning entry must set the mask first.
            // ProfileBikeEntry.Reload does this before reloading its styles.
            _upgraded = bikeEntry.IsStyleUpgraded(this, bikeEntry.stylesMask) || UpgradableUtils.IsFreeUpgrade(info);
        }
    }
}
