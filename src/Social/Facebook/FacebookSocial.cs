/*
 * Facebook login for the shared social layer. Initialize starts the SDK; if a session already
 * exists, the user is confirmed through a Graph request to getMePath before OnLoggedIn, and a
 * failed request logs the user out. Login follows the same path: a read-permission login, then the
 * same me request, where any failure becomes OnLoginFailed after logout. isLoggedIn needs both an
 * SDK session and a returned me request, and the shown id and name come from that response.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using Vellatix.Json;
using Hash = Vellatix.Json.Hash;
using System;
using System.Collections.Generic;

namespace Vellatix.Social.Facebook
{
	public class FacebookSocial : SocialBase
	{
		public string getMePath;
		public string[] loginPermissions;

		IDictionary<string, object> _loginData;
		IDictionary<string, object> _meData;

		string _userId = string.Empty;
		string _userName = string.Empty;

		AccessToken _loginToken;

		/// <summary>
		/// Cleared when Login starts. Set when any me request returns, whether it succeeded or not.
		/// </summary>
		bool _hasMe;

		//--------------------------------------------------------------------
		// Public
		//--------------------------------------------------------------------
		public override bool isLoggedIn { get { return FB.IsLoggedIn && _hasMe; } }
		public override string playerId { get { CheckLogin(); return _userId; } }
		public override string playerName { get { CheckLogin(); return _userName; } }

		protected override void Initialize ()
		{
			FB.Init(OnFBInitialized, null);
		}

		//--------------------------------------------------------------------
		// Internal
		//--------------------------------------------------------------------
		void OnFBInitialized()
		{
			// An initialization failure is only logged. The login check below still runs.
			if(FB.IsInitialized)
			{
				FB.ActivateApp();
			}
			else
			{
				Debug.LogError("Failed to Initialize the Facebook SDK");
			}

			// With no existing session, initialization ends here without calling the API.
			if(!FB.IsLoggedIn)
			{
				OnInitialized();
				return;
			}

			GetMe(result =>
				{
					if(!result)
					{
						// A session whose me request fails is logged out. OnInitialized is passed
						// along as the logout callback.
						FBLogout(OnInitialized);
					}
					else
					{
						OnLoggedIn();
						OnInitialized();
					}
				});
		}

		public override void Login ()
		{
			_hasMe = false;
			FB.LogInWithReadPermissions(loginPermissions, OnLogin);
		}

		void OnLogin(ILoginResult result)
		{
			if(!IsSuccess(result))
			{
				OnLoginFailed();
				return;
			}
			// _userId comes from the login result here. A successful me response later overwrites
			// it with its own id.
			_loginData = result.ResultDictionary;
			_loginToken = result.AccessToken;
			_userId = JsonValuesUtils.GetString(_loginData, "user_id", string.Empty);
			Debug.Log("Login user id: " + _userId);

			// Load me info
			GetMe(getMeResult =>
				{
					if(getMeResult)
					{
						OnLoggedIn();
					}
					else
					{
						FBLogout(OnLoginFailed);
					}
				});
		}

		public override void Logout ()
		{
			FBLogout(OnLoggedOut);
		}

		void FBLogout(Action callback)
		{
			FB.LogOut();
			// The callback is not called right after LogOut but handed to WaitWhile with the
			// FB.IsLoggedIn condition.
			MonoBehaviourUtils.WaitWhile<FacebookSocial>(this, i => FB.IsLoggedIn, callback);
		}

		void GetMe(Action<bool> callback)
		{
			FB.API(getMePath, HttpMethod.GET, result =>
			{
				var success = IsSuccess(result);
				// Set before the success check, so a failed request still meets isLoggedIn's me
				// condition while the SDK session lasts.
				_hasMe = true;
				if(success)
				{
					_meData = result.ResultDictionary;
					_userId = JsonValuesUtils.GetString(_meData, "id", string.Empty);
					_userName = JsonValuesUtils.GetString(_meData, "name", string.Empty);
					Debug.Log("Get me data: " + MiniJSON.jsonEncode(_meData));
				}
				else
				{
					Debug.LogWarning("Get me error: " + result.Error);
				}
				CommonUtils.SafeInvoke(callback, success);
			});
		}

		/// <summary>
		/// A result counts as success only if it was not cancelled and its error is null or empty.
		/// </summary>
		static bool IsSuccess(IResult result)
		{
			return !result.Cancelled && string.IsNullOrEmpty(result.Error);
		}
	}
}
