/*
 * Placement element that re-runs the anchoring of the UIRect on the same object whenever its panel
 * updates. FindComponents must run first to cache the rect.
 */
#pragma warning disable 0649

namespace Vellatix.Dirt
{
    [UnityEngine.RequireComponent(typeof(UIRect))]
    public class PlacementElementUIRectAnchors : PlacementElement
    {
        private UIRect _rect;
        public override void FindComponents()
        {
            _rect = GetComponent<UIRect>();
        }

        public override void UpdatePlacement()
        {
            _rect.UpdateAnchors();
        }
    }
}
