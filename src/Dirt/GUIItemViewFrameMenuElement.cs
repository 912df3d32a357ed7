/*
 * Displays a frame menu entry bound as its DB item; every property reads the bound
 * GUIFrameMenuElementInfo afresh, so rebinding changes them at once.
 */
namespace Vellatix.Dirt
{
    using UnityEngine;

    public class GUIItemViewFrameMenuElement : GUIDBItemView
    {
        public GUIFrameMenuElementInfo elementInfo => GetItem<GUIFrameMenuElementInfo>();
        public GUIFrameInfo frameInfo => elementInfo.frameInfo;
        public GameNoticeInfo noticeInfo => elementInfo.noticeInfo;
        public bool hasNoticeInfo => noticeInfo != null;

        public void Show()
        {
            // Opens the frame through the GUIGame module's menu path with a null second argument,
            // whereas ShowFrame hands the same frame straight to GUIFrames.
            AppModules.GetInstance<GUIGame>().ShowMenu(frameInfo, null);
        }

        public void ShowFrame()
        {
            GUIFrames.instance.Show(elementInfo.frameInfo);
        }
    }
}
