/*
 * Base wheel component. Awake caches the Rigidbody, raises its angular velocity cap and then calls
 * the Init hook that subclasses override. Unity collision callbacks keep a grounded flag, the last
 * contact and the time it changed. Motor and brake inputs become scaled force values that
 * subclasses apply. Die runs the OnDie hook and then destroys only this component, not its
 * GameObject.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public abstract class BikePhysicalWheel : MonoBehaviour, IBikeWheel {
		public float maxAnagularVelocity = 10000f;
		public float maxSpeed;
		public float motorForce;
		public float brakeForce;
		[Range(0, 1)] public float motorFactor;
		[Range(0, 1)] public float brakeFactor;
		[Range(0, 1)] public float motorInput;
		[Range(0, 1)] public float brakeInput;

		private bool _isGrounded;
		private Collision _lastCollision;

		public bool isGrounded { get { return _isGrounded; } }
		public Collision lastCollision { get { return _lastCollision; } }
		public Rigidbody rigidbody { get; private set; }
		public float curentAngularSpeed { get { return rigidbody.angularVelocity.x; } }
		public float lastCollisionTime { get; private set; }
		/// <summary>
		/// Converts radians per second to revolutions per minute, so 2π rad/s gives 60.
		/// </summary>
		public virtual float rpm { get { return (curentAngularSpeed * 60) / (2 * Mathf.PI); } }
		/// <summary>
		/// Input is clamped to 0..1 before scaling; for example, input 0.5, force 100 and factor
		/// 0.8 give 40.
		/// </summary>
		public float currentMotor { get { return Mathf.Clamp01(motorInput) * motorForce * motorFactor; } }
		public float currentBrake { get { return Mathf.Clamp01(brakeInput) * brakeForce * brakeFactor; } }

		#region Monobehaviour methods

		private void Awake() {
			rigidbody = GetComponent<Rigidbody>();
			
			if (rigidbody != null) {
				rigidbody.maxAngularVelocity = maxAnagularVelocity;
			}

			Init();
		}
		
		protected virtual void Init() {
		}
		
		private void OnCollisionEnter(Collision coll) {
			_isGrounded = true;
			_lastCollision = coll;

			lastCollisionTime = Time.time;
		}
		
		private void OnCollisionExit(Collision coll) {
			_isGrounded = false;

			lastCollisionTime = Time.time;
		}
		
		private void OnCollisionStay(Collision coll) {
			_isGrounded = true;
			_lastCollision = coll;

			lastCollisionTime = Time.time;
		}
		
		#endregion

		public void Die() {
			OnDie();
			Destroy(this);
		}
		protected virtual void OnDie() {
		}

		Transform IBikeWheel.transform { get { return transform; } }
		GameObject IBikeWheel.gameObject { get { return base.gameObject; } }
	}
}
