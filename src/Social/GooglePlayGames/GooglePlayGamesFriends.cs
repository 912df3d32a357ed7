/*
 * Google Play Games subclass of SocialFirends whose InviteFriends throws NotImplementedException
 * when called.
 */
using System;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace Vellatix.Social.GooglePlayGames
{
	public class GooglePlayGamesFriends : SocialFirends
	{
		public override void InviteFriends ()
		{
			throw new NotImplementedException("Need to found a way to implement this");
		}
	}
}
