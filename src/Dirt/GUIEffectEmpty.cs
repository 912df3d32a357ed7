/*
 * An effect that ignores every progress update, so running it changes nothing.
 */
namespace Vellatix.Dirt
{
    public class GUIEffectEmpty : GUIEffect
    {
        protected override void SetProgress(float percent)
        {

        }
    }
}
