/*
 * Abstract base for a physics wheel. On Awake it caches its Rigidbody, raises the angular velocity
 * cap, finds the parent bike and calls Init. Each physics step it hands driving to the subclass's
 * UpdateWheel, which can use the tuning and input fields. Collision callbacks record whether the
 * wheel touches something, the latest Collision, and the time contact was last reported or lost.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    [RequireComponent(typeof(Rigidbody))]
    public abstract class BikeWheel : MonoBehaviour, IBikeWheel
    {
        public Rigidbody rigidbody { get; private set; }

        public float maxSpeed;

        public float motorForce;

        public float brakeForce;

        /// <summary>
        /// Applied to the Rigidbody only once, in Awake. Later edits to this field do not change
        /// the cap.
        /// </summary>
        public float maxAnagularVelocity = 10000f;

        [Range(0, 1)]
        public float motorFactor;


        [Range(0, 1)]
        public float brakeFactor;


        [Range(0, 1)]
        public float motorInput;

        [Range(0, 1)]
        public float brakeInput;

        [SerializeField]
        private Transform _dirtRoot;

        [SerializeField]
        private Transform _geometry;

        private Bike _bike;

        private bool _isGrounded;

        private Collision _lastCollision;

        public bool isGrounded
        {
            get { return _isGrounded; }
        }

        public Collision lastCollision
        {
            get { return _lastCollision; }
        }

        public Transform dirtRoot
        {
            get { return _dirtRoot; }
        }

        public float curentAngularSpeed
        {
            // X component of the Rigidbody's world-space angular velocity, in radians per second.
            get { return rigidbody.angularVelocity.x; }
        }

        public float lastCollisionTime { get; private set; }

        public float rpm
        {
            // Converts radians per second to revolutions per minute: 2π rad/s gives 60.
            get { return curentAngularSpeed*60.0f/(Mathf.PI*2); }
        }

        private void Awake()
        {
            rigidbody = GetComponent<Rigidbody>();
            rigidbody.maxAngularVelocity = maxAnagularVelocity;
            _bike = GetComponentInParent<Bike>();
            // Init runs after rigidbody and _bike are set, so overrides can use both.
            Init();
        }

        protected virtual void Init()
        {
        }

        private void FixedUpdate()
        {
            UpdateWheel();
        }

        protected abstract void UpdateWheel();

        private void OnCollisionEnter(Collision coll)
        {
            _isGrounded = true;
            _lastCollision = coll;
            lastCollisionTime = Time.time;
        }

        private void OnCollisionExit(Collision coll)
        {
            // Any exit clears the flag even if another contact remains. The next OnCollisionStay
            // for a remaining contact sets it again.
            _isGrounded = false;
            lastCollisionTime = Time.time;
        }

        private void OnCollisionStay(Collision coll)
        {
            _isGrounded = true;
            _lastCollision = coll;
            lastCollisionTime = Time.time;
        }

        private void Die()
        {
            OnDie();
            Destroy(this);
        }

        protected virtual void OnDie()
        {
        }
    }
}
