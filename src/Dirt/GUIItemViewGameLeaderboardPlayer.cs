/*
 * Item view that exposes one leaderboard player's data for binding. Most values are read live from
 * the bound item; only the avatar texture is resolved on item update and cached.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewGameLeaderboardPlayer : GUIItemView
	{
		Texture2D _playerIcon;

		public GameLeaderboardPlayer player
		{
			get
			{
				return GetItem<GameLeaderboardPlayer>();
			}
		}

		public int playerIndex
		{
			get
			{
				// The stored index is zero-based; it is shown one-based, so index 0 displays as 1.
				return player.index + 1;
			}
		}

		public string playerName
		{
			get
			{
				return player.userName;
			}
		}

		[System.Obsolete("Use playerPoints")]
		public int playerScore
		{
			get
			{
				return player.points;
			}
		}

		public int playerPoints
		{
			get
			{
				return player.points;
			}
		}

		public PointType pointType
		{
			get
			{
				return player.pointType;
			}
		}

		public Texture2D playerIcon
		{
			get
			{
				return _playerIcon;
			}
		}

		public bool isLocalPlayer
		{
			get
			{
				return player.isLocalPlayer;
			}
		}

		/// <summary>
		/// Resolves the avatar texture once per item change so the playerIcon getter does not look
		/// it up again.
		/// </summary>
		protected override void OnUpdateItem()
		{
			_playerIcon = AvatarInfoUtils.GetTexture(player.userAvatar);
		}
	}
}
