/*
 * Runs a color effect through a property delegate that Initialize sets up for Color. The base
 * class's interpolated colors are then written to, and read back from, that delegate.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIEffectColorProperty : GUIEffectColor
    {
        [PropertyDelegateSettings(null, typeof(Color))]
        public PropertyDelegate property;

        protected override bool Initialize()
        {
            return property.Initialize<Color>();
        }

        protected override Color GetCurrentColor()
        {
            return property.Get<Color>();
        }

        protected override void SetCurrentColor(Color color)
        {
            property.Set(color);
        }
    }
}
