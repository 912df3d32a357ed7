/*
 * Database row for one social menu entry, linking a platform to a priority, a reward and a
 * functionCode method name.
 */
using Vellatix.Social;
using UnityEngine;

namespace Vellatix.Dirt
{
    [Vellatix.NGUI.DBSprite]
    [DBText("Title")]
    public class SocialMenuElementInfo : DBItem
    {
        public bool enabled = true;
        public bool alwaysAvailable;
        public int priority;
        public SocialPlatformInfo platform;
        public ActionRewardInfo rewardInfo;
        public string functionCode;
    }
}
