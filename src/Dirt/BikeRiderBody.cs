/*
 * When the rider body touches anything outside the Bike layer, it reports the parent Bike's death
 * to the active Ride at the end of that frame. This only happens if a parent BikeDynamic was found
 * at Start.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
  public class BikeRiderBody : MonoBehaviour
  {
    [SerializeField]
    Transform _centerOfMass;

    BikeDynamic _dynamic;
    
    void Start ()
    {
      _dynamic = GetComponentInParent <BikeDynamic>();
    }

    void OnCollisionEnter(Collision coll)
    {
      if (coll.gameObject.layer != Layer.Bike)
        MonoBehaviourUtils.WaitForEndOfFrame(this, OnLocalPlayerDie);
    }
    
    void OnLocalPlayerDie()
    {
      if (_dynamic == null)
        return;

      if (Ride.instance != null)
        Ride.instance.PlayerDie(GetComponentInParent <Bike>());
    }
  
    void Die()
    {
      Destroy(gameObject);
    }
  }
}
