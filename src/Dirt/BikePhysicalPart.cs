/*
 * On Awake, sets up the part's Rigidbody: it clears all constraints and then freezes X position.
 * When updateRotation is set, it first makes Y and Z inertia infinite, so only rotation about X
 * responds to torque.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
  public class BikePhysicalPart : MonoBehaviour
  {
    public bool updatePosition;
    public bool updateRotation;

    private Transform _transform;
    private Rigidbody _rigidbody;

    void Awake()
    {
      _transform  = transform;
      _rigidbody  = GetComponent <Rigidbody>();
      _rigidbody.constraints = 0;
      if (updateRotation)
      {
        var inertia = _rigidbody.inertiaTensor;
        inertia.y = float.PositiveInfinity;
        inertia.z = float.PositiveInfinity;
        _rigidbody.inertiaTensor = inertia;
      }
      _rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
    }
  }
}
