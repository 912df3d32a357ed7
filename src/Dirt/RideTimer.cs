/*
 * Abstract base giving concrete timers a ride time as a double.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public abstract class RideTimer : MonoBehaviour {
		public abstract double timer { get; }
	}
}
