/*
 * Database item type whose prefab attribute names RideUnit.
 */
namespace Vellatix.Dirt {
    [DBPrefab(typeof(RideUnit))]
    public class RideUnitInfo : DBItem {
    }
}
