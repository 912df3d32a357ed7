/*
 * Opens the Google Play Games leaderboard UI for the shared score component.
 */
using UnityEngine;
using GooglePlayGames;

namespace Vellatix.Social.GooglePlayGames
{
	public class GooglePlayGamesLeaderboards : SocialScorable
	{
		public override void ShowLeaderboards ()
		{
			PlayGamesPlatform.Instance.ShowLeaderboardUI();
		}
	}
}
