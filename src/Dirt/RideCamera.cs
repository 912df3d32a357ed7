/*
 * Base class for ride cameras. Awake caches the object's own transform before calling Init, so
 * subclass setup can use myTransform, and FixedUpdate calls the abstract UpdateCamera so movement
 * runs in the physics step. SetTarget stores the followed transform. Subclasses override SetTarget
 * to also cache the target's Rigidbody, UpdateImmediate to snap without smoothing, and GetLookAt
 * to give a rotation from a point.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public abstract class RideCamera : MonoBehaviour
	{
		[SerializeField]
		private Transform _cameraTransform;
		[SerializeField]
		private Transform _target;

		private Transform _transform;

		public Transform cameraTransform { get { return _cameraTransform; } }
		protected Transform myTransform { get { return _transform; } }
		public Transform target { get { return _target; } }
		
		public bool hasTarget { get { return _target.IsAlive(); } }

		//================================================================================
		// Initialization
		//================================================================================
		void Awake()
		{
			_transform = transform;
			Init();
		}

		protected virtual void Init()
		{
		}

		/// <summary>
		/// Overrides call this first, so target is already updated when they read components from
		/// it.
		/// </summary>
		public virtual void SetTarget(Transform target)
		{
			_target = target;
		}
		
		//================================================================================
		// Update cycle
		//================================================================================
		void FixedUpdate()
		{
			UpdateCamera();
		}

		protected abstract void UpdateCamera();


		//================================================================================
		// Helpers
		//================================================================================
		public abstract void UpdateImmediate();

        /// <summary>
        /// The default is the identity rotation, whatever point is passed in.
        /// </summary>
        public virtual Quaternion GetLookAt(Vector3 from)
        {
            return Quaternion.identity;
        }
	}
}
