/*
 * One leaderboard row: identity, avatar, background, local-player flag, position index and points,
 * where score is only another name for points.
 */
namespace Vellatix.Dirt {
	public class GameLeaderboardPlayer {
		public string serverId;
		public string userName;
		public AvatarInfo userAvatar;
		public ProfileBackgroundInfo userBackground;
		public ProfileIdentities identities;
		public bool isLocalPlayer;
		public int index;
		public int points;
		public int score { get { return points; } set { points = value; } }
		public PointType pointType;
	}
}
