/*
 * Database entry for a ride module that names the rides it applies to, a priority and an enabled
 * flag.
 */
namespace Vellatix.Dirt {
	using UnityEngine;
	using static DB;

	[DBPrefab]
	public class RideModuleInfo : DBItem {

		// Props -----------

		public bool IsCompatible(RideInfo rideInfo) {
			return rides.Length == 0 || rides.Contains(rideInfo);
		}

		// Fields ----------

        [Header("Empty = All")][NotNullField]
		public RideInfo[] rides;
		public int priority;
		public bool enabled = true;
	}
}
