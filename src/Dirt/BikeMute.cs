/*
 * Marker component; any BikeMuteReceiver on or beneath it destroys itself.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
  public class BikeMute : MonoBehaviour
  {
  }
}
