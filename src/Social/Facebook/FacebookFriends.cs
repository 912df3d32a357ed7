/*
 * Opens the Facebook mobile app-invite dialog for the inspector-set app link and logs the raw
 * result when the dialog finishes.
 */
using UnityEngine;
using Facebook.Unity;
using System;

namespace Vellatix.Social.Facebook
{
	public class FacebookFriends : SocialFirends
	{
		public string appLinkUrl;

		public override void InviteFriends ()
		{
			// CheckLogin runs before the invite. The Uri constructor throws if appLinkUrl is null
			// or not a valid absolute URI.
			CheckLogin();
			Debug.Log("Start invite friends with uri: " + new Uri(this.appLinkUrl));
			FB.Mobile.AppInvite(new Uri(appLinkUrl), onComplete: OnInviteFriends);
		}

		private void OnInviteFriends(IAppInviteResult result)
		{
			Debug.Log("End invited friends; Result: " + result.RawResult);
		}
	}
}
