/*
 * Gives the rendered icon for a bike part and checks it again when the renderer reports an updated
 * icon; hasIcon is false while no icon is available.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
    public class GUIItemViewBikePartDataIcon : GUIItemView
    {
        public BikePartData partData { get { return GetItem<BikePartData>(); }}
        public Texture2D icon { get { return BikePartRenderer.GetIcon(partData); }}

        public bool hasIcon { get { return icon != null; }}

        #region Unity cycle
        void OnEnable()
        {
            BikePartRenderer.updated += OnIconUpdated;
        }

        void OnDisable()
        {
            BikePartRenderer.updated -= OnIconUpdated;
        }
        #endregion

        #region Events
        void OnIconUpdated(int key)
        {
            // The renderer reports icons by integer key, so only a key that matches this part's
            // key calls OnBehaviourUpdated.
            if(BikePartRenderer.GetIconKey(partData) == key)
            {
                OnBehaviourUpdated();
            }
        }
        #endregion
    }
}
