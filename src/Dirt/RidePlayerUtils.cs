/*
 * Extension methods that classify an IRidePlayer by its playerType and read its ride id from its
 * state data. RideBotAI uses IsBot to limit smiles to bots.
 */
using Vellatix.Dirt;

namespace Vellatix.Dirt
{
	public static class RidePlayerUtils
	{
		public static bool IsOtherPlayer(this IRidePlayer player)
		{
			return player.playerType == RidePlayerType.OtherPlayer;
		}

		public static bool IsLocalPlayer(this IRidePlayer player)
		{
			return player.playerType == RidePlayerType.LocalPlayer;
		}

		public static bool IsBot(this IRidePlayer player)
		{
			return player.playerType == RidePlayerType.Bot;
		}

		public static bool IsGhost(this IRidePlayer player)
		{
			return player.playerType == RidePlayerType.Ghost;
		}

		public static int GetPlayerRideId(this IRidePlayer player)
		{
			return player.stateData.playerRideId;
		}
	}
}
