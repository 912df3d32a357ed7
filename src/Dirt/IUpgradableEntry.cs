/*
 * Entry linking an upgradable to its upgraded flag and slot entries.
 */
namespace Vellatix.Dirt
{
    public interface IUpgradableEntry
    {
        IUpgradable info { get; }
        bool upgraded { get; }
        UpgradeSlotEntry[] slots { get; }
    }
}
