/*
 * Supplies background items already placed in the scene through a serialized array and hides each
 * of their GameObjects in Init.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class TrackBackgroundSceneItems : TrackBackground
    {
        [SerializeField] TrackBackgroundGroup[] _items;

        protected override void Init()
        {
            _items.ForEach(i => i.gameObject.ChangeActive(false));
        }

        public override ITrackItem[] GetBackgroundItems()
        {
            // Returns the serialized array itself, not a copy.
            return _items;
        }
    }
}
