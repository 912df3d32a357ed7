/*
 * Drives dirt effects for one wheel. Each frame an enable percentage ramps up while the wheel is
 * grounded and dirt is switched on, and ramps down otherwise. The latest collision is sampled for
 * contact point, direction and power, and the object is moved to the contact point. The subclass
 * UpdateDirt hook then runs, and the data receivers are refreshed. The normalized properties scale
 * raw values by the percentage so effects fade in and out. SetWheel must be called first, as
 * Update does nothing until then.
 */
using UnityEngine;	

namespace Vellatix.Dirt
{
	/// <summary>
	/// Базовый класс для грязюки
	/// </summary>
	public class WheelDirt : MonoBehaviour, IDataSource
	{
		private bool _dirtEnabled;
		private float _enablePercent;
		
		private BikeWheel _wheel;
		private Rigidbody _wheelBody;
		
		
		
		/// <summary>
		/// Seconds for the percentage to ramp from 0 to 1 and from 1 to 0 respectively.
		/// </summary>
		public float enableTime = 0.1f;
		public float disableTime = 0.5f;
	
		
		private Vector3 _contactPoint;
		private Vector3 _contactDirection;
		private float _contactPower;
		
		private readonly DataEventReceivers _receivers = new DataEventReceivers ();
		
		/// <summary>
		/// Reports the ramped percentage, not the _dirtEnabled switch, so it stays true while the
		/// effect is fading out.
		/// </summary>
		public bool dirtEnabled {
			get {
				return _enablePercent > 0;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this <see cref="Vellatix.Dirt.WheelDirt"/> source enabled.
		/// </summary>
		/// <value><c>true</c> if source enabled; otherwise, <c>false</c>.</value>
		public bool sourceEnabled {
			get {
				return _wheel != null;
			}
		}

		public DataEventReceivers receivers {
			get {
				return _receivers;
			}
		}
		
		/// <summary>
		/// The wheel-derived getters need SetWheel to have run, since _wheel and _wheelBody start
		/// null.
		/// </summary>
		public float wheelSpeed {
			get {
				return _wheelBody.velocity.magnitude;
			}
		}

		public float wheelSpeedNormalized {
			get {
				return wheelSpeed * dirtEnablePercent;
			}
		}
		
		public float wheelAnugularVelocity {
			get {
				return _wheelBody.angularVelocity.magnitude;
			}
		}

		public float wheelAnugularVelocityNormalized {
			get {
				return wheelAnugularVelocity * dirtEnablePercent;
			}
		}
		
		public float rpm {
			get {
				return _wheel.rpm;
			}
		}

		public float rpmNormalized {
			get {
				return rpm * dirtEnablePercent;
			}
		}
		
		/// <summary>
		/// Gets the dirt enable percent.
		/// </summary>
		/// <value>The dirt enable percent.</value>
		public float dirtEnablePercent {
			get {
				return _enablePercent;
			}
		}

		public bool hasContact {
			get {
				return _wheel.isGrounded;
			}
		}

		public Vector3 contactPoint {
			get {
				return _contactPoint;
			}
		}
		
		public Vector3 contactDirection {
			get {
				return _contactDirection;
			}
		}
		
		public float contactPower {
			get {
				return _contactPower;
			}
		}
		
		public float contactPowerNormalized {
			get {
				return contactPower * dirtEnablePercent;
			}
		}
		
		protected virtual bool autoPosition {
			get {
				return true;
			}
		}
		
		/// <summary>
		/// Sets the wheel and body before calling the Init hook, so subclasses can use them there.
		/// </summary>
		public void SetWheel (BikeWheel wheel)
		{
			_wheel = wheel;
			_wheelBody = wheel.GetComponent<Rigidbody> ();
			Init ();
		}
		
		protected virtual void Init ()
		{
		}
		
		/// <summary>
		/// Only sets the switch, and Update turns it into a gradual fade.
		/// </summary>
		public void ChangeEnable (bool enabled)
		{
			_dirtEnabled = enabled;
		}

		private void Update ()
		{
			if (_wheel == null) {
				return;
			}
			
			Collision collision = _wheel.lastCollision;
			
			
			if (_wheel.isGrounded && _dirtEnabled) {
				// Example: with enableTime 0.1 and a frame of 0.02 s, the percentage rises 0.2 per
				// frame and is full after 5 frames; disableTime 0.5 needs 25 frames to empty.
				_enablePercent = Mathf.Clamp01 (_enablePercent + Time.deltaTime / enableTime);
			} else {
				_enablePercent = Mathf.Clamp01 (_enablePercent - Time.deltaTime / disableTime);
			}
		

			// Without a new collision, the last contact values are kept.
			if (collision != null) {
				ContactPoint cp = collision.contacts [0];
				_contactPoint = cp.point;
				_contactDirection = collision.relativeVelocity.normalized;
				_contactPower = collision.relativeVelocity.magnitude;
			}
			 
			
			// Moves to the stored contact point, which may be stale while the wheel is in the air.
			if (autoPosition)
				transform.position = contactPoint;
			
			UpdateDirt ();
			
			// Receivers are updated after UpdateDirt, so they see this frame's values.
			DataBindingUtils.UpdateReceivers (this);
			
		}

		protected virtual void UpdateDirt ()
		{
		}

		
	}
}
