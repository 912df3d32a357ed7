/*
 * Opens the platform support link, and does nothing when no platform helper is available.
 */
namespace Vellatix.Dirt
{
	public class GUIViewContactWithUs : GUIView
	{
		public void ContactWithUs()
		{
			var helper = AppModules.GetInstance<CurrentPlatformHelper>();
			
			if (helper != null)
				UnityEngine.Application.OpenURL(helper.supportLink);
		}
	}
}
