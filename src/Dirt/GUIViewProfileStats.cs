/*
 * Shows profile details and applies a name the player edits in a label. OnShow fills the label
 * from the profile, and G_ApplyUserName cleans the label's text, writes it back and sends it to
 * the ServerProfile module.
 */
using UnityEngine;
using Vellatix.Dirt.Ads;
using Vellatix.Json;
using static Vellatix.DB;

using MelonyUtils = Vellatix.Dirt.LinqReplacement;

namespace Vellatix.Dirt
{
	public class GUIViewProfileStats : GUIView
	{
		[SerializeField]
		private UILabel _playerName;

		public AvatarInfo profileAvatarInfo
		{
			get { return Profile.instance.userAvatarInfo; }
		}

		public ProfileBackgroundInfo profileBackgroundInfo
		{
			get { return Profile.instance.profileBackgroundInfo; }
		}

		public bool banned
		{
			get { return AppModules.GetInstance<ServerProfile>().banned; }
		}

		protected override void OnShow()
		{
			if (_playerName != null)
			{
				_playerName.text = Profile.instance.userName;
			}
		}

		public void G_ApplyUserName()
		{
			var profile = Profile.instance;

			// Strips the profile's ignored characters from both ends only, not from the middle.
			var userName = _playerName.text.Trim(profile.userNameIgnoredChars.ToArray());

			if (userName.IsNullOrWhiteSpace(profile.minUserNameLength))
			{
				userName = profile.defaultUserName;
			}

			// Truncates overlong names: with a maximum of 12, a 15-character name keeps its first
			// 12 characters.
			if (userName.Length > profile.maxUserNameLength)
			{
				userName = userName.Remove(profile.maxUserNameLength);
			}

			_playerName.text = userName;
			AppModules.GetInstance<ServerProfile>().ChangeUserName(userName);
		}
	}
}
