/*
 * A database play-mode entry with an icon, title, priority, GUI frame and enabled flag.
 */
namespace Vellatix.Dirt {
	[DBTextureInfo("Icon")]
	[DBText("Title")]
	public class PlayModeInfo : DBItem {
		public int priority;

		public GUIFrameInfo frameInfo;

		public bool enabled;
	}
}
