/*
 * Exposes a ride scene item's pack, enabled flag and a display number.
 */
namespace Vellatix.Dirt
{
	public class GUIItemViewRideSceneInfo : GUIDBItemView
	{
		public RideSceneInfo sceneInfo
		{
			get { return this.GetItem<RideSceneInfo>(); }
		}

		public int index
		{
			// One-based for display: scene index 0 shows as 1.
			get { return sceneInfo.index + 1; }
		}

		public StorylineLevelPackInfo packInfo
		{
			get { return sceneInfo.GetPack(); }
		}

		public bool sceneEnabled
		{
			get { return sceneInfo.enabled; }
		}
	}
}
