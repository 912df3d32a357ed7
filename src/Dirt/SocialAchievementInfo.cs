/*
 * DB record linking a game achievement to its key on a social platform.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class SocialAchievementInfo : DBItem
	{
		public GameSocialAchievementInfo	achievement;
		public GameSocialPlatformInfo		socialPlatform;
		public string						platformKey;
	}
}
