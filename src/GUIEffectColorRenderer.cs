/*
 * Color effect applied to a renderer's material. It falls back to the renderer on its own object
 * and fails initialization if there is none.
 */
using UnityEngine;

namespace Vellatix
{
    public class GUIEffectColorRenderer : GUIEffectColor
    {
        public Renderer target;
        public bool shared;

        protected override bool Initialize()
        {
            if (target == null)
            {
                target = GetComponent<Renderer>();
            }

            return target != null;
        }

        protected override Color GetCurrentColor()
        {
            return GetMaterial().color;
        }

        protected override void SetCurrentColor(Color color)
        {
            GetMaterial().color = color;
        }

        /// <summary>
        /// With shared false, Unity's material gives this renderer its own copy. With shared true,
        /// the shared material changes for every renderer that uses it.
        /// </summary>
        Material GetMaterial()
        {
            return !shared ? target.material : target.sharedMaterial;
        }
    }
}
