/*
 * Database item tied to the GameLeaderboard prefab type, with a focusOnMe flag.
 */
using Vellatix.UI;

namespace Vellatix.Dirt {
	[DBPrefab(typeof(GameLeaderboard))]
	public class GameLeaderboardInfo : DBItem {
		public bool focusOnMe;
	}
}
