/*
 * Abstract MonoBehaviour base declaring two abstract methods that every subclass must implement.
 */
using UnityEngine;

namespace Vellatix
{
    public abstract class PlacementUnit : MonoBehaviour
    {
        public int priority;

        public bool editor;

        public abstract void FindComponents();

        public abstract void UpdatePlacement();
    }
}
