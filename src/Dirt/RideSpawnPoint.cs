/*
 * Puts its children on the detector layer on wake and destroys its own collider.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public class RideSpawnPoint : MonoBehaviour {
		private void Awake() {
			gameObject.SetChildrenLayer(Layer.Detector, false);

			if (GetComponent<Collider>() != null) {
				Destroy(GetComponent<Collider>());
			}
		}
	}
}
