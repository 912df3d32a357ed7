/*
 * Camera target whose transform gives the pivot and angles, and whose distance gives the orbit
 * radius.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class CustomizationCameraPoint : MonoBehaviour
    {
        public float distance;
    }
}
