/*
 * Forwards this bone's physics collisions to its RiderRagdoll when one is assigned.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt {

  public class RiderBone : MonoBehaviour {

    public RiderRagdoll ragdoll;

    void Awake() {
      useGUILayout = false;
    }

    protected void OnCollisionEnter(Collision coll) {
      if (ragdoll) { ragdoll.OnBoneCollision(coll); }
    }
  }
}
