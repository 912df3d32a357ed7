/*
 * Base for components that a PlacementPanel refreshes: FindComponents caches references,
 * UpdatePlacement applies layout, priority sets the order, and editor elements are skipped in play
 * mode.
 */
namespace Vellatix
{
    public abstract class PlacementElement : UnityEngine.MonoBehaviour
    {
        public abstract void FindComponents();

        public abstract void UpdatePlacement();

        public int priority;

        public bool editor;
    }
}
