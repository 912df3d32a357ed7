/*
 * Priced, uniquely named upgradable with an install mode flag, upgrade costs and the other
 * upgradables it requires; its current state comes from GetEntry.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt
{
    /// <summary>Сущности с улучшениями</summary>
    public interface IUpgradable : IPriceable,
        IUnique
    {
        bool installMode { get; }
        UpgradeCostData[] upgradeItems { get; }
        IEnumerable<IUpgradable> requiredUpgrades { get; }

        IUpgradableEntry GetEntry();
    }
}
