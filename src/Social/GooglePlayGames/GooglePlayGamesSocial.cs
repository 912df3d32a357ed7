/*
 * Google Play Games login for the shared social layer. Initialize configures the platform with
 * default settings, then reads a saved wasLoggedIn flag from info.settings. If the flag is set, it
 * tries a silent authentication and waits for the result; otherwise it finishes at once. A
 * successful login saves the flag as true and logout saves it as false, so only players signed in
 * last time are signed in silently on the next launch.
 */
using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.Nearby;
using Vellatix.Json;

namespace Vellatix.Social.GooglePlayGames
{
	public class GooglePlayGamesSocial : SocialBase
	{
		public bool debugEnabled;

		/// <summary>
		/// Mirrors the persisted wasLoggedIn setting. It is loaded in Initialize and written
		/// through Save on login success and on logout.
		/// </summary>
		bool _wasLoggedIn;

		public PlayGamesPlatform instance { get { return PlayGamesPlatform.Instance; } }
		public override bool isLoggedIn { get { return instance.IsAuthenticated(); } }
		public override string playerId { get { CheckLogin(); return instance.GetUserId(); } }
		public override string playerName { get { CheckLogin(); return instance.GetUserDisplayName(); } }

		protected override void Initialize ()
		{
			PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
			PlayGamesPlatform.InitializeInstance(config);
            
			PlayGamesPlatform.DebugLogEnabled = debugEnabled;

			Load();

			if(_wasLoggedIn)
			{
				instance.Authenticate(OnAuthenticated, true);
			}
			else
			{
				OnInitialized();
			}
		}

		public override void Login ()
		{
			instance.Authenticate(OnAuthenticated);
		}

		void OnAuthenticated(bool success, string error)
		{
			if(success)
			{
				_wasLoggedIn = true;
				Save();
				OnLoggedIn();
			}
			else
			{
				Debug.LogWarning("Login failed: " + error);
				OnLoginFailed();
			}

			// Runs after every authentication result, including manual logins made after startup.
			OnInitialized();
		}

		public override void Logout ()
		{
			// The flag is saved before signing out. OnLoggedOut is then tied through WaitWhile to
			// the IsAuthenticated condition.
			_wasLoggedIn = false;
			Save();
			instance.SignOut();
			MonoBehaviourUtils.WaitWhile<GooglePlayGamesSocial>(this, i => i.instance.IsAuthenticated(), OnLoggedOut);
		}

		void Load()
		{
			Hash settings = info.settings;
			_wasLoggedIn = settings.GetBool("wasLoggedIn", false);
		}

		void Save()
		{
			Hash settings = info.settings;
			settings.Set("wasLoggedIn", _wasLoggedIn);
			// Persists the changed settings through DBSettingsUtils.
			DBSettingsUtils.UpdateSettings(info);
		}
	}
}
