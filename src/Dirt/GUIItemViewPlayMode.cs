/*
 * Opens the GUI frame configured for the bound play mode.
 */
namespace Vellatix.Dirt
{
	public class GUIItemViewPlayMode : GUIDBItemView
	{
		public PlayModeInfo info { get { return GetItem<PlayModeInfo>(); } }
	
		public void Open()
		{
			GUIFrames.instance.Show(info.frameInfo);
		}
	}
}
