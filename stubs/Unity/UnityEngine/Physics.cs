// Stands in for the Unity engine (UnityEngine physics: bodies, colliders, joints, collisions, raycasts). Plain: bodies keep what is set, nothing is simulated, nothing collides.
using System;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public enum RigidbodyInterpolation
	{
		None = 0,
		Interpolate = 1,
		Extrapolate = 2
	}

	public static class Physics
	{
		// Nothing collides, so no ray hits anything.
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
		{
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			return false;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Collider thisCollider { get; set; }
	}

	public class Collision
	{
		public Vector3 relativeVelocity { get; set; }
		public Vector3 impulse { get; set; }
		public Collider collider { get; set; }
		public ContactPoint[] contacts { get; set; }
		/// <summary>
		/// This and gameObject below always use the collider's transform and game object. Unity
		/// uses the attached rigidbody's when there is one.
		/// </summary>
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	public class PhysicMaterial : Object
	{
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float maxAngularVelocity = 7f;
		public bool isKinematic;
		public Vector3 centerOfMass;
		public Vector3 inertiaTensor = Vector3.one;
		public RigidbodyConstraints constraints;
		public RigidbodyInterpolation interpolation;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		/// <summary>
		/// The transform moves at once. Unity applies MovePosition and MoveRotation to the body
		/// during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }
		/// <summary>
		/// Returns the linear velocity for every point. Unity also adds the part from
		/// angularVelocity about the centre of mass.
		/// </summary>
		public Vector3 GetPointVelocity(Vector3 worldPoint) { return velocity; }

		/// <summary>
		/// All force and torque calls are ignored, so velocity and angularVelocity change only when
		/// set directly. In Unity they act on the body in the next physics step.
		/// </summary>
		public void AddForce(Vector3 force) { }
		public void AddForce(Vector3 force, ForceMode mode) { }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { }
		public void AddTorque(Vector3 torque) { }
		public void AddTorque(Vector3 torque, ForceMode mode) { }
		public void AddRelativeTorque(Vector3 torque, ForceMode mode) { }
		public void AddRelativeTorque(float x, float y, float z, ForceMode mode) { }
		public void AddForceAtPosition(Vector3 force, Vector3 position) { }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { }

		public void Sleep()
		{
			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;
		}
	}

	public class ConstantForce : Behaviour
	{
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public PhysicMaterial sharedMaterial;

		public PhysicMaterial material { get { return sharedMaterial; } set { sharedMaterial = value; } }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;
	}

	public class WheelCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float motorTorque;
		public float brakeTorque;
		/// <summary>
		/// rpm is fixed at 0 and isGrounded at false. Unity computes both from the simulated wheel.
		/// </summary>
		public float rpm { get { return 0f; } }
		public bool isGrounded { get { return false; } }

		// The wheel stays where it is put: its pose is its own transform.
		public void GetWorldPose(out Vector3 pos, out Quaternion quat)
		{
			pos = transform.TransformPoint(center);
			quat = transform.rotation;
		}
	}

	public struct JointMotor
	{
		public float targetVelocity { get; set; }
		public float force { get; set; }
		public bool freeSpin { get; set; }
	}

	public struct JointDrive
	{
		public float positionSpring { get; set; }
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor;
		public Vector3 connectedAnchor;
		public bool autoConfigureConnectedAnchor = true;
	}

	public class HingeJoint : Joint
	{
		public JointMotor motor;
		public bool useMotor;
	}

	public class CharacterJoint : Joint
	{
	}

	public class ConfigurableJoint : Joint
	{
		public Vector3 targetPosition;
		public JointDrive yDrive;
		public JointDrive angularXDrive;
	}
}
