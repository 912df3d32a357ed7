/*
 * Pitches the bike from tilt input and moves the rider with it. CalculateStats stores the tilt
 * strength from the bike data, and ReleaseStats has nothing to apply. Each DynamicUpdate adds a
 * pitch torque, damps the spin and sets the rider joint's target position.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
    /// <summary>
    /// Controlls tilt with current stats.
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public class BikeDynamicTilt : MonoBehaviour, IBikeDynamicStat, IBikeDynamicComponent
    {
        #region Unity editor
        [Header("Attrbute references")]
        public StatInfo tiltAttribute;

        [Header("Current attributes")]
        public float tiltPower;

        public float downForce = -50f;
        [SerializeField]
        private float _angle;

        [SerializeField]
        private Vector3 _riderPositionBack = new Vector3(0f, .2f, -.4f);
        [SerializeField]
        private Vector3 _riderPositionForward = new Vector3(0f, .2f, .4f);
        [SerializeField]
        private ConfigurableJoint _riderJoint;
        #endregion

        #region Vars
        private Rigidbody _rigidbody;
        private IBikeDynamic _bike;
        private float _tilt;
        #endregion

        #region Unity cycle
        void Awake()
        {
            _rigidbody = GetComponent<Rigidbody>();
            _bike = GetComponent<IBikeDynamic>();

            // Only one Rigidbody can sit on an object, so this sets a drag of 0.1 on the bike
            // body.
            foreach(var body in GetComponents<Rigidbody>())
            {
                body.drag = .1f;
            }
        }
        #endregion

        #region Quests
        public void CalculateStats(BikeData bikeData)
        {
            tiltPower = tiltAttribute.GetStatValue(bikeData);
        }

        public void ReleaseStats()
        {
        }

        /// <summary>
        /// A tilt input of 1 with tiltPower 100 adds a pitch acceleration of 7 about X.
        /// </summary>
        public void DynamicUpdate(BikeDynamicInput input)
        {
            // Tilt
            _rigidbody.AddTorque(new Vector3(input.tilt * tiltPower, 0f, 0f) * 0.07f, ForceMode.Acceleration);
                        
            // The damping opposes spin with the square of its speed: an angular speed of 2 is met
            // with 4, so fast flips slow much harder than slow ones.
            var av = _rigidbody.angularVelocity;
            _rigidbody.AddTorque(-av.normalized * av.sqrMagnitude, ForceMode.Acceleration);

            // InverseLerp maps tilt from -1..1 to 0..1 and clamps it, so -1 puts the rider at the
            // back offset, 1 at the front offset and 0 midway at (0, 0.2, 0).
            _riderJoint.targetPosition = Vector3.Lerp(_riderPositionBack, _riderPositionForward, Mathf.InverseLerp(-1, 1, input.tilt));

        }
        #endregion
    }
}
