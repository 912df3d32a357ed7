/*
 * Exposes a hangar menu point's menu element and whether the hangar camera currently treats it as
 * its nearest point, refreshing whenever that nearest point changes.
 */
namespace Vellatix.Dirt
{
	public class GUIItemViewHangarMenuPoint : GUIItemViewHangarPoint
	{
		public HangarMenuPoint menuPoint { get { return GetItem<HangarMenuPoint>(); } }
		
		public GUIFrameMenuElementInfo menuElementInfo { get { return menuPoint.menuElementInfo; } }
		
		public bool menuElementEnabled { get { return menuElementInfo.enabled; } }
		
		public bool inFocus { get { return HangarMenu.instance.camera.nearestPoint == menuPoint; } }

		private void OnEnable()
		{
			HangarMenuCamera.nearestPointChanged += OnBehaviourUpdated;
		}
		
		private void OnDisable()
		{
			HangarMenuCamera.nearestPointChanged -= OnBehaviourUpdated;
		}
		
		/// <summary>
		/// Asks the point to move the camera focus onto itself.
		/// </summary>
		public void SetFocus()
		{
			menuPoint.UseCameraFocus();
		}
	}
}
