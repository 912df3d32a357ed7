/*
 * Exposes a social menu element's platform and optional reward, and passes activation to
 * SocialMenu; hasReward is false when no reward is set.
 */
using Vellatix.Social;

namespace Vellatix.Dirt
{
	public class GUIItemViewSocialMenuElement : GUIDBItemView
	{
		public SocialMenuElementInfo info { get { return GetItem<SocialMenuElementInfo>(); } }
		
		public ActionRewardInfo rewardInfo { get { return info.rewardInfo; } }
		
		public SocialPlatformInfo platformInfo { get { return info.platform; } }
		
		public bool hasReward { get { return rewardInfo != null; } }
		
		public void InvokeMenuElement()
		{
			SocialMenu.InvokeMenuElement(info);
		}
	}
}
