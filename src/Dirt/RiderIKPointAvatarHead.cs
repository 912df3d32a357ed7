/*
 * Points the Animator's look-at at the point's position, scaled by the point's weight.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RiderIKPointAvatarHead : RiderIKPoint
    {
        public override void UpdateIK(Animator animator)
        {
            // Body 0.3, head 0.6, eyes 1, clamp 0.5.
            animator.SetLookAtWeight(weight, 0.3f, 0.6f, 1f, 0.5f);
            animator.SetLookAtPosition(point.position);
        }
    }
}
