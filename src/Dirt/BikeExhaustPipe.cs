/*
 * In Start, unless a BikeMute sits above it, loads the Exhaust component for this bike's type,
 * clones it, places the clone at this pipe and calls Init so the clone follows this bike; it
 * returns without an exhaust when none is defined for the type.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class BikeExhaustPipe : MonoBehaviour
    {
        Bike _bike;
        Transform _transform;

        void Awake ()
        {
            _transform = transform;
        }

        void Start ()
        {
            BikeMute mute = GetComponentInParent<BikeMute>();
            if (mute)
                return;

            _bike = GetComponentInParent<Bike>();

            var container = _bike.data.info.bikeType.LoadComponent<BikeExhaust> ("Exhaust");
            if (container == null)
            {
                return;
            }

            var exhaust = container.Clone ();
            exhaust.transform.ResetPRS (transform);

            exhaust.Init (this);
        }
    }
}
