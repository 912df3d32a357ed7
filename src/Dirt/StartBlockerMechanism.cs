/*
 * Object tied to the ride start: on ridePreStart it snaps back to the local pose stored in Awake,
 * and on rideStart it swings over half a second to -90 degrees about its local X axis.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Vellatix.Dirt
{
	public class StartBlockerMechanism : Mechanism 
	{
		private Rigidbody _rigidbody;

		private Transform _transform;

		private Vector3 _defaultPosition;
		private Quaternion _defaultRotation;

		public StartBlockerMechanism() 
		{

		}

		void Awake() 
		{
			_rigidbody = GetComponent<Rigidbody>();
			// Kinematic, so physics never moves it; only the transform changes below.
			_rigidbody.isKinematic = true;

			_transform = transform;
			_defaultPosition = _transform.localPosition;
			_defaultRotation = _transform.localRotation;
		}

		void OnEnable() 
		{
			Ride.ridePreStart += Reset;
			Ride.rideStart += Activate;
		}

		void OnDisable() 
		{
			Ride.ridePreStart -= Reset;
			Ride.rideStart -= Activate;
		}

		protected override void OnActivate() 
		{
			this.RestartCoroutine(C_Activate);
		}

		protected override void OnReset() 
		{
			// Stopping the swing first keeps it from overwriting the restored rotation in a later
			// frame.
			this.StopCoroutine(C_Activate);

			_transform.localPosition = _defaultPosition;
			_transform.localRotation = _defaultRotation;
		}

		private IEnumerator C_Activate() 
		{
			float activateTime = .5f;

			float startTime = Time.time;
			float endTime = startTime + activateTime;

			var startRotation = _defaultRotation;
			var endRotation = Quaternion.Euler(-90, 0, 0);

			while (Time.time < endTime) 
			{
				// Example: a quarter second in, InverseLerp gives 0.5 and the rotation is halfway.
				_transform.localRotation = Quaternion.Lerp(startRotation, endRotation, Mathf.InverseLerp(startTime, endTime, Time.time));
				yield return 0;
			}

			// Sets the exact end rotation, since the last loop frame can stop short of 1.
			_transform.localRotation = endRotation;
		}
	}
}
