/*
 * Base class for color effects that map progress onto a color between startColor and endColor.
 * Subclasses supply where the color is read from and written to.
 */
using UnityEngine;

namespace Vellatix
{
    public abstract class GUIEffectColor : GUIEffect
    {
        public Color startColor = Color.white;
        public Color endColor = Color.white;

        protected abstract Color GetCurrentColor();
        protected abstract void SetCurrentColor(Color color);

        protected override void SetProgress(float percent)
        {
            // Color.Lerp clamps percent to 0–1. For example, 0.5 between white and black gives
            // (0.5, 0.5, 0.5, 1).
            var color = Color.Lerp(startColor, endColor, percent);
            SetCurrentColor(color);
        }
    }
}
