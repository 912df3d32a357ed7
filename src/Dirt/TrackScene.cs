/*
 * A scene component that holds a single RideSceneInfo reference and has no behaviour of its own.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class TrackScene : MonoBehaviour
    {
        public RideSceneInfo sceneInfo;
    }
}
