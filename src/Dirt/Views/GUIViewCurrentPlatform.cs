/*
 * Opens the support, app update and rating links of the current platform helper, which is fetched
 * when the view is shown.
 */
namespace Vellatix.Dirt.Views
{
	public class GUIViewCurrentPlatform : GUIView
	{
		private CurrentPlatformHelper _helper;
		
		protected override void OnShow()
		{
			_helper = AppModules.GetInstance<CurrentPlatformHelper>();
		}
		
		public void ContactWithUs()
		{
			UnityEngine.Application.OpenURL(_helper.supportLink);
		}
		
		public void GoToAppUpdate()
		{
			UnityEngine.Application.OpenURL(_helper.appUpdateUrl);
		}
		
		public void RateUs()
		{
			UnityEngine.Application.OpenURL(_helper.rateUsUrl);
		}
	}
}
