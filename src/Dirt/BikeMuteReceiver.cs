/*
 * At Start, destroys its GameObject when it or a parent holds a BikeMute.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
  public class BikeMuteReceiver : MonoBehaviour
  {
    void Start()
    {
      if (GetComponentInParent<BikeMute>())
        Destroy(gameObject);
    }
  }
}
