/*
 * Drives a bike's main rigidbody from per-frame rider input. UpdateInput stores the jump, tilt,
 * torque and brake values and copies torque and brakes onto both wheels. It then adds tilt forces,
 * angular damping and a corrective pitch torque, and finally moves the rider joint's target height
 * along a curve sampled at tilt. Wheel speed, motor force and brake force come from the bike's
 * data attributes, applied in Start and again whenever the static BikeData.dataChanged event fires
 * for this bike's own data. Awake fills the wheel list that later calls walk, and Kill turns the
 * bike into a free ragdoll once and then removes this component.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Vellatix.Dirt
{
    /// <summary>
    /// Bike is required because the wheel properties and the stats in OnPartsChanged are all read
    /// through it.
    /// </summary>
    [RequireComponent(typeof(Bike))]
    public class BikeDynamic : MonoBehaviour, IBikeDynamic
    {
        #region Constants

        /// <summary>
        /// Serves two roles: it multiplies max torque to give each wheel's brake force, and in
        /// UpdateInput it is the 100-degree angle threshold between the bike's nose and its
        /// velocity.
        /// </summary>
        public const float brakeForce = 100;
        /// <summary>
        /// Start applies this to every rigidbody in the hierarchy, so bodies are drawn at their
        /// physics positions without smoothing.
        /// </summary>
        public const RigidbodyInterpolation interpolation = RigidbodyInterpolation.None;
        const float tiltDamperStart = 4.5f;
        const float tiltDamperFinish = 3.5f;

        #endregion

        #region Hierarchy

        [SerializeField]
        Transform _centerOfMass;

        [SerializeField]
        ConfigurableJoint _riderJoint;

        [SerializeField]
        AnimationCurve _riderY;

        [SerializeField]
        AnimationCurve _torqueByRpm;

        #endregion

        #region Fields

        /// <summary>
        /// Serialized default only; OnPartsChanged overwrites it with the speed attribute ratio.
        /// </summary>
        [SerializeField] float _maxRpm = 500.0f;
        float _maxTorque = 20.0f;
        float _torque;
        float _brakes;
        float _tilt;
        bool _jump;

        /// <summary>
        /// Base scale for every tilt force and for the corrective pitch torque in UpdateInput.
        /// </summary>
        float _tiltForce = 12.0f;
        /// <summary>
        /// Multiplies angular velocity to give the damping acceleration applied on each UpdateInput
        /// call.
        /// </summary>
        float _tiltDamper = 4.0f;

        #endregion

        #region Cached

        Bike _bike;
        Transform _transform;
        Rigidbody _rigidbody;
        bool _killed;
        BikeIK _bikeIK;
        Rigidbody[] _bodies;
        RiderSfx _riderSfx;

        List<BikeWheel> _wheels = new List<BikeWheel>();

        public BikeWheel frontWheel { get { return _bike.frontWheel; } }

        public BikeWheel rearWheel { get { return _bike.rearWheel; } }

        IBikeWheel IBikeDynamic.frontWheel { get { return frontWheel; } }

        IBikeWheel IBikeDynamic.rearWheel { get { return rearWheel; } }

        /// <summary>
        /// Built fresh on each read and carries no jump flag.
        /// </summary>
        BikeDynamicInput IBikeDynamic.lastInput { get { return new BikeDynamicInput { tilt = _tilt, torque = _torque, brakes = _brakes }; } }

        public ConfigurableJoint riderJoint { get { return _riderJoint; } }

        public float torque { get { return _torque; } }

        public float brakes { get { return _brakes; } }

        public float tilt { get { return _tilt; } }

        public bool jump { get { return _jump; } }

        public bool killed { get { return _killed; } }

        #endregion

        void Awake ()
        {
            _transform = transform;
            _rigidbody = GetComponent<Rigidbody>();

            // Rigidbody.centerOfMass is in local space, so the marker's world position is
            // converted first.
            _rigidbody.centerOfMass = _transform.InverseTransformPoint (_centerOfMass.position);
            // Infinite inertia on local Y and Z means torques cannot turn the body about those
            // axes, so the bike can only pitch about its local X.
            _rigidbody.inertiaTensor = new Vector3 (15.0f, float.PositiveInfinity, float.PositiveInfinity);

            // Caps spin at 4 rad/s, which bounds what the damping torque in UpdateInput has to
            // counter.
            _rigidbody.maxAngularVelocity = 4.0f;

            _bikeIK = GetComponent<BikeIK>();
            _bike = GetComponent<Bike>();
            // _bike must be assigned first, because frontWheel and rearWheel read through it.
            _wheels.Add(frontWheel);
            _wheels.Add(rearWheel);
        }

        void Start()
        {
            // A direct call applies stats even if no dataChanged event fires later; OnPartsChanged
            // ignores data that is not this bike's.
            OnPartsChanged(_bike.data);
            // Includes this body and every child body; Dump walks this array, so UpdateInput needs
            // Start to have run.
            _bodies = GetComponentsInChildren<Rigidbody>();
            foreach (var b in _bodies)
                b.interpolation = interpolation;
        }

        void OnEnable ()
        {
            // The event is static, so unsubscribing in OnDisable stops calls into a disabled or
            // destroyed instance, for example after Kill.
            BikeData.dataChanged += OnPartsChanged;
            _bike.riderChanged += OnRiderChanged;
        }

        void OnDisable ()
        {
            BikeData.dataChanged -= OnPartsChanged;
            _bike.riderChanged -= OnRiderChanged;
        }

        void OnRiderChanged ()
        {
            _riderSfx = _bike.rider != null ? _bike.rider.GetComponent<RiderSfx>() : null;
        }

        /// <summary>
        /// Nullable, so the first call always writes the constraints even if they already match.
        /// </summary>
        bool? _physicsEnabled;

        public void SetPhysicsEnabled (bool enabled)
        {
            if (_physicsEnabled.HasValue && _physicsEnabled == enabled)
                return;

            _physicsEnabled = enabled;
            // Passes !enabled, so disabling physics requests the FreezePositionZ flag and enabling
            // asks for it to be cleared; the other constraint bits are kept.
            int constraints = (int) _rigidbody.constraints;
            constraints = constraints.SetFlag (RigidbodyConstraints.FreezePositionZ, !enabled);
            _rigidbody.constraints = (RigidbodyConstraints) constraints;
        }

        void Dump ()
        {
            // Drag against each body's velocity, growing with speed squared: at 10 m/s the
            // acceleration is 100 × 0.005 = 0.5 m/s².
            foreach (var body in _bodies)
            {
                var v = body.velocity;
                var f = -v.normalized * v.sqrMagnitude * 0.005f;
                body.AddForce (f, ForceMode.Acceleration);
            }
        }

        void AddXTorqueAtPosition (Rigidbody rigidbody, float torque, Vector3 position)
        {
            // Opposite Z forces one unit above and below the point form a couple with no net force
            // and a torque of 2 × torque about world X, not the bike's local axis.
            rigidbody.AddForceAtPosition (new Vector3 (0.0f, 0.0f, torque), position + new Vector3 (0.0f, 1.0f, 0.0f), ForceMode.Acceleration);
            rigidbody.AddForceAtPosition (new Vector3 (0.0f, 0.0f, -torque), position + new Vector3 (0.0f, -1.0f, 0.0f), ForceMode.Acceleration);
        }

        bool NeedTilt (BikeWheel wheel, float deltaTime, float max)
        {
            // True only if the wheel collided within deltaTime seconds, the first contact normal
            // has z below max (for example -0.3 < -0.2), and that normal is within 45 degrees of
            // the bike's up.
            if (Time.time - wheel.lastCollisionTime < deltaTime)
            {
                Vector3 normal = wheel.lastCollision.contacts[0].normal;
                if (normal.z < max && Vector3.Angle (normal, _transform.up) < 45.0f)
                {
                    return true;
                }
            }

            return false;
        }

        public void UpdateInput (bool jump, float tilt, float torque, float brakes)
        {
            Dump();

            _tilt = tilt;
            _brakes = brakes;
            _jump = jump;
            _torque = torque;

            for (int i=0; i<_wheels.Count; i++)
            {
                BikeWheel wheel = _wheels[i];
                wheel.brakeInput = brakes;
                wheel.motorInput = torque;
            }

            if (_rigidbody != null)
            {
                float tiltForceMul = 1.0f;
                if (tilt > 0.0f)
                {
                    // On positive tilt, when the front wheel just touched a surface whose normal
                    // leans toward -Z, the rear wheel is pressed into its last contact normal with
                    // force scaled by body mass, and the tilt is boosted by 25%.
                    if (rearWheel.lastCollision != null 
                        && NeedTilt (frontWheel, 0.1f, -0.2f))
                    {
                        rearWheel.rigidbody.AddForce (-rearWheel.lastCollision.contacts[0].normal * _tiltForce * 2.5f
                                                      * _rigidbody.mass, ForceMode.Force);
                        tiltForceMul = 1.25f;
                    } 
                }

                // The pivot is 0.8 above the body by default; when both wheels are airborne the
                // force grows 30% (tilt 1 gives 1 × 12 × 1.3 = 15.6), and when one wheel is
                // grounded the pivot moves to that wheel.
                if (tilt != 0.0f)
                {
                    var tiltPos = transform.position + _transform.up * 0.8f;
                    var tf = tilt * _tiltForce * tiltForceMul;

                    if (!frontWheel.isGrounded && !rearWheel.isGrounded)
                    {
                        tf *= 1.3f;
                    } else if (frontWheel.isGrounded && !rearWheel.isGrounded)
                    {
                        tiltPos = frontWheel.transform.position;
                    }
                    else if (!frontWheel.isGrounded && rearWheel.isGrounded)
                    {
                        tiltPos = rearWheel.transform.position;
                    }

                    AddXTorqueAtPosition (_rigidbody, tf, tiltPos);
                }
                // Runs on every call, even with no tilt: with a damper of 4 and 2 rad/s of spin it
                // adds -8 rad/s².
                _rigidbody.AddTorque (-_rigidbody.angularVelocity * _tiltDamper, ForceMode.Acceleration);

                var v = _rigidbody.velocity;
                // When moving faster than 1 m/s, faster than 3 m/s along +Z, with the rear wheel
                // grounded and the nose more than 100 degrees from the velocity, a torque of -(12
                // × 5) = -60 about world X is added.
                if (v.magnitude > 1)
                {
                    if (_rigidbody.velocity.z > 3.0f 
                        && rearWheel.isGrounded)
                    {                        
                        float angle = Vector3.Angle (_transform.forward, _rigidbody.velocity);
                        if (angle > brakeForce)
                        {
                            _rigidbody.AddTorque (new Vector3 (-1.0f * _tiltForce * 5.0f, 0.0f, 0.0f), ForceMode.Acceleration);
                        }
                    }
                }
            }

            if (_riderJoint != null)
            {
                // The rider's target height is the _riderY curve sampled at the raw tilt value.
                _riderJoint.targetPosition = new Vector3 (0.0f, _riderY.Evaluate (tilt), 0.0f);
            }
        }

        /// <summary>
        /// Input arriving through the interface always passes jump as false.
        /// </summary>
        void IBikeDynamic.UpdateInput (BikeDynamicInput input) { UpdateInput (false, input.tilt, input.torque, input.brakes); }

        void IBikeDynamic.CalculateStats (BikeData bikeData) { OnPartsChanged (bikeData); }

        public void ForceBrake (float force)
        {
            // Uses the default Force mode, so the slowing effect shrinks as body mass grows.
            _rigidbody.AddForce (-_rigidbody.velocity * force);
        }

        public void Kill ()
        {
            // Destroy(this) takes effect only at the end of the frame, so this flag stops a second
            // call in the same frame from repeating the death effects.
            if (_killed)
                return;

            _killed = true;

            StopAllCoroutines();
            _torque = 0.0f;
            _brakes = 0.0f;

            // Die is sent to this object and all its children, and having no receivers is allowed.
            BroadcastMessage ("Die", SendMessageOptions.DontRequireReceiver);

            // Clears every constraint, including the Z freeze, on every body in the hierarchy.
            GetComponentsInChildren<Rigidbody>().ForEach (r => r.constraints = RigidbodyConstraints.None);

            _rigidbody.centerOfMass = Vector3.zero;
            // Random spin impulse scaled by mass × 1000, applied after the center of mass is reset
            // to the local origin.
            _rigidbody.AddTorque (_rigidbody.mass * Random.onUnitSphere * 1000, ForceMode.Impulse);
            gameObject.layer = 9;

            if (_riderJoint != null)
                Destroy (_riderJoint);

            // Removes only this component; the GameObject and its bodies remain.
            Destroy (this);
        }
            
        void OnPartsChanged (BikeData data)
        {
            // Skips null data and broadcasts meant for other bikes.
            if (_bike.data == null || _bike.data != data)
                return;

            _maxTorque = data.GetAttributeRatio (AttributeInfo.power);
            _maxRpm = data.GetAttributeRatio (AttributeInfo.speed);

            foreach (var w in _wheels)
            {
                w.maxSpeed = _maxRpm;
                w.motorForce = _maxTorque;
                // Example: a power ratio of 20 gives each wheel a brake force of 20 × 100 = 2000.
                w.brakeForce = _maxTorque * brakeForce;
            }

            var t = AttributeInfo.speed.GetT (_maxRpm);
        }
        /// <summary>
        /// Rereads the base ratios on each call, so repeated calls do not compound: 0.2 gives 1.2×
        /// speed and power. Brake force still uses the stored _maxTorque, and a later
        /// OnPartsChanged restores the base values.
        /// </summary>
        public void AddBotSpeed(float addSpeed)
        {
            BikeData data = _bike.data;
            var newMaxRpm = data.GetAttributeRatio(AttributeInfo.speed);
            var newMaxTorque = data.GetAttributeRatio(AttributeInfo.power);
            var addMaxRpm = newMaxRpm * (1 + addSpeed);
            var addMaxTorque = newMaxTorque * (1 + addSpeed);
            foreach (var w in _wheels)
            {
                w.maxSpeed = addMaxRpm;
                w.motorForce = addMaxTorque;
                w.brakeForce = _maxTorque * brakeForce;
            }
        }
    }
}
