/*
 * Simulates one driven wheel as a rigidbody with a sphere or capsule collider. OnCollisionStay
 * collects contacts after each physics step, and the next FixedUpdate turns them into a weighted
 * push direction in the world Y-Z plane. It then applies drive, braking and drag, optionally
 * sharing them with another rigidbody, adds a boost when the wheel sits still under throttle, and
 * clears the list. Update spins the graphics object from the distance travelled and publishes rpm.
 * SetForwardDirection has to be called before contacts arrive, because FixedUpdate reads both
 * transforms.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.MotoPhysics
{
    [RequireComponent(typeof(Rigidbody))]
    public class MotoWheelCustom : MonoBehaviour
    {
        private bool _inContact;
        private int _contactCount;

        private Rigidbody _rigidbody;
        private SphereCollider _sphereCollider;
        private CapsuleCollider _capsuleCollider;

        private Vector3 _lastPos;

        private float _throttle;
        private float _brake;
        /// <summary>
        /// Seconds the wheel has turned freely without contact or throttle; int.MaxValue, set at
        /// start and while braking, drives the free-spin factor in Update to zero.
        /// </summary>
        private float _damper = int.MaxValue;
        private float _drag = 5;
        private float _slide;
        private float _rpm;

        [SerializeField]
        private Rigidbody _targetRigidbody;

        /// <summary>
        /// Fraction of each force sent to _targetRigidbody, with the rest staying on the wheel; at
        /// 0.5 a force of 10 becomes 5 and 5.
        /// </summary>
        [SerializeField]
        private float _targetRigidbodyPart = 0.5f;

        [SerializeField]
        Transform _graphics;

        /// <summary>
        /// Multiplier on the push direction while stuck, sampled by the seconds past the first
        /// half-second of being stuck.
        /// </summary>
        [SerializeField]
        AnimationCurve _extraPower;

        private List<Collision> _collisions = new List<Collision>();
        private Vector3 _throttleVector = Vector3.zero;
        private Transform _bikeDirectionFrom;
        private Transform _bikeDirectionTo;

        /// <summary>
        /// Time and position where the current stuck check began; they are reset whenever the wheel
        /// moves under throttle without a boost running.
        /// </summary>
        private float _stuckTime;
        private Vector3 _stuckPos;
        private bool _extraBoost;

        /// <summary>
        /// Uses the sphere radius first, then the capsule radius, and 0 when neither collider was
        /// found.
        /// </summary>
        float colliderRadius
        {
            get
            {
                if (_sphereCollider)
                {
                    return _sphereCollider.radius;
                }
                if (_capsuleCollider)
                {
                    return _capsuleCollider.radius;
                }
                return 0;
            }
        }

        Collider colliderCached
        {
            get
            {
                return _sphereCollider != null ? (Collider)_sphereCollider : _capsuleCollider;
            }
        }

        public float rpm
        {
            get { return _rpm; }
        }
        void Awake()
        {
            _rigidbody = GetComponent<Rigidbody>();
            _sphereCollider = GetComponent<SphereCollider>();
            _capsuleCollider = GetComponent<CapsuleCollider>();

            _lastPos = transform.position;
        }

        void FixedUpdate()          
        {
            // With no contacts, no drive, brake or drag force is applied this step.
            if (!_collisions.Any())
            {
                _contactCount = 0;
                _inContact = false;
                return;
            }

            _inContact = true;

            _contactCount = _collisions.Count;

            Dictionary<float, Vector3> weightedNormals = new Dictionary<float, Vector3>();
            foreach (Collision collision in _collisions)
            {
                foreach (ContactPoint contact in collision.contacts)
                {
                    // Points from the contact toward the wheel center with X dropped, so pushes
                    // stay in the Y-Z plane.
                    Vector3 normal = new Vector3(0, transform.position.y - contact.point.y, transform.position.z - contact.point.z).normalized;

                    Debug.DrawRay(contact.point, normal, Color.yellow);

                    var bikeForward = _bikeDirectionTo.position - _bikeDirectionFrom.position;
                    // Example: with forward along +Z and the normal straight up, the cross product
                    // points along -X, so the angle is 90 and becomes 180 after adding 90, giving
                    // a weight of (180/360)² = 0.25. A normal leaning back 45° gives 135 and 0.39,
                    // and one leaning forward gives 225 and 0.14, so pushes from behind count
                    // more.
                    var angle = (((Vector3.Angle(Vector3.Cross(bikeForward, normal), Vector3.right) < 0.01f)
                        ? 360f - Vector3.Angle(bikeForward, normal)
                        : Vector3.Angle(bikeForward, normal)) + 90) % 360;

                    // Weights are dictionary keys, so contacts with equal weight share a single
                    // entry.
                    weightedNormals.AddOrSet((360 - angle) /360f * (360 - angle )/360f, normal);
                }
            }

            // Each normal counts by its weight over the sum; weights 0.25 and 0.75 blend a quarter
            // and three quarters before normalizing.
            float total = weightedNormals.Keys.Sum();
            _throttleVector = Vector3.zero;

            foreach (var kvp in weightedNormals)
            {
                _throttleVector += kvp.Value * kvp.Key / total;
            }

            _throttleVector.Normalize();
            if (_throttle > 0)
            {
                // Under throttle, the wheel counts as stuck if it moved under 0.001 from the
                // reference point. Once a boost has started, it continues until 1.5 s after the
                // stuck time even if the wheel moves.
                if (Vector3.Distance(transform.position, _stuckPos) < 0.001f
                    || (_extraBoost && Time.time - _stuckTime < 1.5f))
                {
                    if (Time.time - _stuckTime > .5f)
                    {
                        // Example: stuck since t=10, at t=10.8 the push direction is scaled by the
                        // curve's value at 0.3.
                        _throttleVector *= _extraPower.Evaluate(Time.time - _stuckTime - .5f);
                        _extraBoost = true;
                    }
                }
                else
                {
                    _extraBoost = false;
                    _stuckPos = transform.position;
                    _stuckTime = Time.time;
                }
            }

            // Slide 0.3 leaves 70% of the drive, and a slide of 1 or more removes it.
            Vector3 driveForce = _throttleVector * _throttle * Mathf.Clamp01(1 - _slide);

            // Any brake input cancels the drive entirely.
            ApplyForce(driveForce * (_brake > 0 ? 0 : 1));
            // The brake magnitude is 2·speed^0.2 + 0.1·speed² times brake; at speed 10 that is
            // about 3.17 + 10 = 13.17. Slide 0.25 halves it via 1 − √0.25.
            ApplyForce(-_rigidbody.velocity.normalized * 
                       ((2 * Mathf.Pow(_rigidbody.velocity.sqrMagnitude, .1f) + .1f * _rigidbody.velocity.sqrMagnitude) 
                        * _brake * Mathf.Clamp01(1 - Mathf.Sqrt(_slide))));

            // Drag grows linearly with velocity and opposes it.
            ApplyForce(-_rigidbody.velocity * _drag);

            // Clearing ensures the next step sees only contacts reported after this one.
            _collisions.Clear();

        }

        /// <summary>
        /// Splits a force between the target body and the wheel by _targetRigidbodyPart, or puts
        /// all of it on the wheel when no target is set.
        /// </summary>
        private void ApplyForce(Vector3 force)
        {
            if (_targetRigidbody)
            {
                _targetRigidbody.AddForce(force * _targetRigidbodyPart);
                _rigidbody.AddForce(force * (1f - _targetRigidbodyPart));
            }
            else
            {
                _rigidbody.AddForce(force);
            }
        }

        /// <summary>
        /// Called once per touching collider after each physics step; the entries wait here for the
        /// next FixedUpdate.
        /// </summary>
        void OnCollisionStay(Collision collision)
        {
            _collisions.Add(collision);        
        }

        void Update()
        {
            if (_graphics)
                _graphics.position = transform.position;

            var delta = transform.position - _lastPos;
            var distance = delta.magnitude;

            // 57.295776 is degrees per radian: on the ground, a move of 0.1 with radius 0.5 gives
            // 0.2 rad, about 11.46°. In the air the wheel turns by the larger of 57.3 times
            // distance and the throttle.
            var angleVelocity = (_inContact ? 57.295776f * distance / colliderRadius : Mathf.Max(57.295776f * distance, _throttle));
            // Without throttle the spin decays with _damper: at 0 s it keeps full speed, at 0.3125
            // s about 67%, and from 5 s on nothing.
            var angleAcceleration = (_throttle > 0 ? angleVelocity : angleVelocity * Mathf.Clamp01(1 - Mathf.Pow(_damper * .2f, .4f)));

            // _rpm holds this frame's turn as a fraction of a full turn, so 11.46° gives about
            // 0.032.
            _rpm = angleVelocity / 360f;

            if (_graphics)
                _graphics.Rotate((delta.z > 0 ? Vector3.right : Vector3.left),
                angleAcceleration * (1f + _slide * _throttle), Space.World);

            if (_inContact || _throttle > 0)
            {
                _damper = 0;
            }
            else
            {
                _damper += Time.deltaTime;
            }

            // Braking overrides the reset above, locking the free-spin visual at zero.
            if (_brake > 0)
            {
                _damper = int.MaxValue;
            }

            _lastPos = transform.position;
        }

        public void UpdatePower(float throttle)
        {
            _throttle = throttle;
        }

        public void UpdateBrake(float brake)
        {
            _brake = brake;
        }

        public void UpdateDrag(float drag)
        {
            _drag = drag;
        }

        public void UpdateSlide(float slide)
        {
            _slide = slide;
        }

        /// <summary>
        /// The direction from from to to serves as the bike's forward axis when FixedUpdate weights
        /// contact normals.
        /// </summary>
        public void SetForwardDirection(Transform from, Transform to)
        {
            _bikeDirectionFrom = from;
            _bikeDirectionTo = to;
        }

        /// <summary>
        /// Draws the stored contacts and the current push direction in the editor.
        /// </summary>
        void OnDrawGizmos()
        {
            foreach (Collision collision in _collisions)
            {
                Gizmos.color = Color.cyan;
                foreach (ContactPoint contact in collision.contacts)
                {
                    Gizmos.DrawLine(contact.point, contact.point + Vector3.up);
                }
            }

            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, transform.position + _throttleVector * 2);
        }
    }
}
