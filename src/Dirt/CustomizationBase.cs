/*
 * Collects the child camera points in Awake, then calls Init so subclasses set up at that moment.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class CustomizationBase : MonoBehaviour
    {
        CustomizationCameraPoint[] _points;

        void Awake()
        {
            _points = GetComponentsInChildren<CustomizationCameraPoint>();
            Init();
        }
        protected virtual void Init() { }
    }
}
