/*
 * Holds inspector-set Transforms for the rider's look target, body, hands, feet and knees, with no
 * logic of its own.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class BikeIK : MonoBehaviour
    {
        public Transform lookAt;
        public Transform body;
        public Transform leftHand;
        public Transform rightHand;
        public Transform rightFoot;
        public Transform leftFoot;
        public Transform leftKnee;
        public Transform rightKnee;
    }
}
