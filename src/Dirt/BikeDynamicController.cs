/*
 * Keeps the bike body moving in one vertical plane and passes stats and input on to the bike's
 * child parts. Awake collects every child stat and dynamic component and gives both wheels the
 * same forward direction, from the rear wheel to the front. CalculateStats must run after Awake,
 * and it computes and applies each stat in turn. UpdateInput stores the latest input and passes it
 * to each component. After every physics step, FixedUpdate removes any roll, yaw or sideways
 * motion the step produced.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
    /// <summary>
    /// Controlls bike physics.
    /// </summary>
    public class BikeDynamicController : MonoBehaviour, IBikeDynamic
    {
        #region Unity editor
        [SerializeField] 
        private GameObject _frontWheel;
        [SerializeField] 
        private GameObject _rearWheel;
        #endregion

        #region Vars
        private Rigidbody _rigidbody;
        private IBikeDynamicStat[] _dynamicStats;
        private IBikeDynamicComponent[] _dynamicComponents;
        private BikeDynamicInput _lastInput;
        #endregion

        #region Getters
        /// <summary>
        /// Each access runs GetComponent on the wheel object, so the lookup is repeated on every
        /// call.
        /// </summary>
        IBikeWheel IBikeDynamic.frontWheel {get { return _frontWheel.GetComponent<IBikeWheel>(); }}
        IBikeWheel IBikeDynamic.rearWheel {get { return _rearWheel.GetComponent<IBikeWheel>(); }}
        BikeDynamicInput IBikeDynamic.lastInput {get { return _lastInput; }}
		Transform IBikeDynamic.transform {get { return transform; }}
        #endregion

        #region Unity cycle

		private void Awake()
		{
			_rigidbody = GetComponent<Rigidbody>();

            _dynamicComponents = GetComponentsInChildren<IBikeDynamicComponent>();
            _dynamicStats = GetComponentsInChildren<IBikeDynamicStat>();

            // Both wheels receive the same rear-to-front pair of transforms, so they share one
            // forward direction.
            _rearWheel.GetComponent<Vellatix.MotoPhysics.MotoWheelCustom>().SetForwardDirection(_rearWheel.transform, _frontWheel.transform);
            _frontWheel.GetComponent<Vellatix.MotoPhysics.MotoWheelCustom>().SetForwardDirection(_rearWheel.transform, _frontWheel.transform);

            // Infinite inertia on Y and Z stops torques from turning the body about those axes;
            // only pitch about X responds, with an inertia of 10.
            _rigidbody.inertiaTensor = new Vector3(10f, Mathf.Infinity, Mathf.Infinity);
            _rigidbody.maxAngularVelocity = 5f;
		}

		void FixedUpdate()
		{
			// Zeroing the y and z quaternion parts leaves only x and w, which is a rotation about
			// X alone, so the bike can pitch but cannot yaw or roll.
			Quaternion r = _rigidbody.rotation;
			r.y = 0;
			r.z = 0;
			_rigidbody.rotation = r;

			Vector3 angularVelocity = _rigidbody.angularVelocity;
			angularVelocity.y = 0;
			angularVelocity.z = 0;
			_rigidbody.angularVelocity = angularVelocity;

			// Clearing the X velocity keeps the bike travelling in the YZ plane.
			Vector3 velocity = _rigidbody.velocity;
			velocity.x = 0;
			_rigidbody.velocity = velocity;
		}
        #endregion

        #region Quests
        public void CalculateStats(BikeData bikeData)
        {
            // Each stat is calculated from bikeData and applied at once, before the next stat
            // starts; if Awake found no stats, nothing happens.
            foreach(var statCalculator in _dynamicStats)
            {
                statCalculator.CalculateStats(bikeData);
                statCalculator.ReleaseStats();
            }
        }

        public void ForceBrake(float force)
		{
			// The force opposes the velocity and grows with speed: a velocity of (0, 0, 10) with
			// force 2 gives (0, 0, -20).
			_rigidbody.AddForce (- _rigidbody.velocity * force);
		}

		public void UpdateInput(BikeDynamicInput input)
        {
            _lastInput = input;
            foreach(var updator in _dynamicComponents)
            {
                updator.DynamicUpdate(input);
            }
        }
        #endregion
    }

    public class BikeDynamicInput
    {
        public float nitro;
        public float tilt;
        public float torque;
        public float brakes;
    }
}
