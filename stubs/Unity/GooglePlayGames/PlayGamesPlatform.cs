// Stands in for Google Play Games for Unity (GooglePlayGames, .BasicApi): nobody is signed in;
// sign-in reports failure, achievements load empty and reports fail. .BasicApi.Multiplayer and
// .BasicApi.Nearby are imported by src but nothing from them is used.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		private const string NotSignedIn = "Google Play Games: not signed in on this machine";

		private static PlayGamesPlatform _instance;

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new PlayGamesPlatform();
				}
				return _instance;
			}
		}

		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
		{
			_instance = new PlayGamesPlatform();
		}

		public void Authenticate(Action<bool, string> callback)
		{
			Authenticate(callback, false);
		}

		public void Authenticate(Action<bool, string> callback, bool silent)
		{
			Debug.Log(NotSignedIn);
			if (callback != null)
			{
				callback(false, NotSignedIn);
			}
		}

		public bool IsAuthenticated()
		{
			return false;
		}

		public string GetUserId()
		{
			return string.Empty;
		}

		public string GetUserDisplayName()
		{
			return string.Empty;
		}

		public void SignOut()
		{
		}

		public void ShowAchievementsUI()
		{
			Debug.Log(NotSignedIn);
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log(NotSignedIn);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			if (callback != null)
			{
				callback(new IAchievement[0]);
			}
		}

		public void ReportProgress(string achievementId, double progress, Action<bool> callback)
		{
			Debug.Log(NotSignedIn);
			if (callback != null)
			{
				callback(false);
			}
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}

// An internal type makes each imported namespace visible to src.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	internal static class Marker
	{
	}
}

namespace GooglePlayGames.BasicApi.Nearby
{
	internal static class Marker
	{
	}
}
