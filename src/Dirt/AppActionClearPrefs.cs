/*
 * When started, clears the app's stored settings through the App module.
 */
namespace Vellatix.Dirt
{
    public class AppActionClearPrefs : AppAction
    {
        protected override void OnStartAction()
        {
            AppModules.GetInstance<App>().ClearSettings();
        }
    }
}
