/*
 * Edit-mode holder of a source Transform that removes itself when play starts.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
  [ExecuteInEditMode]
  public class BikePointMirror : MonoBehaviour
  {
    public Transform source;

    void Start()
    {
      if (Application.isPlaying)
        Destroy(this);
    }
  }
}
