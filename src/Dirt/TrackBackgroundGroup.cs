/*
 * Exposes a TrackModel through ITrackItem by forwarding every geometry value to model, which must
 * be assigned; itemName is the object's name.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class TrackBackgroundGroup : MonoBehaviour, ITrackItem
    {
        public TrackModel model;
        public string itemName { get { return name; } }

        public Vector3 start { get { return model.start; } }
        public Vector3 deltaStart { get { return model.deltaStart; } }
        public Vector3 end { get { return model.end; } }
        public Vector3 deltaEnd { get { return model.deltaEnd; } }
        public float length { get { return model.length; } }
    }
}
