/*
 * Leaderboard info variant whose database text is a Title.
 */
using Vellatix.UI;

namespace Vellatix.Dirt {
	[DBText("Title")]
	public class GlobalLeaderboardInfo : GameLeaderboardInfo {}
}
