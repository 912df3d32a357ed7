/*
 * Wraps a hangar point for the UI, exposing its menu transform and forwarding camera moves to it.
 */
namespace Vellatix.Dirt
{
	public class GUIItemViewHangarPoint : GUIItemView
	{
		public HangarPoint hangarPoint { get { return GetItem<HangarPoint>(); } }
		
		public UnityEngine.Transform menuPointTransform { get { return hangarPoint.menuPoint; } }
		
		public void UseCameraPoint()
		{
			hangarPoint.UseCameraPoint();
		}
	}
}
