/*
 * Describes one entry of a frame menu: the frame it opens, an optional notice, lock requirements
 * and flags, exposed to notice and lock handling through explicit interface members.
 */
namespace Vellatix.Dirt
{
    using UnityEngine;

    [DBText("Title")]
    public class GUIFrameMenuElementInfo : DBItem, IGameNoticeable, ILockable
    {
        public int prioroty;
        [NotNullField]
        public GUIFrameInfo frameInfo;
        public GameNoticeInfo noticeInfo;
        [NotNullField]
        public ItemLockData[] lockItems;
        public bool enabled = true;
        public bool useTutorial = true;

        ItemLockData[] ILockable.lockItems => lockItems;

        GameNoticeInfo IGameNoticeable.noticeInfo => noticeInfo;
    }
}
