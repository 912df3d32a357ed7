using System;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Angles, vector components and bit flags.
	/// </summary>
	public static class MathUtils
	{
		#region Angles
		/// <summary>
		/// Signed angle in degrees from one direction to another, seen around the axis (both
		/// directions projected onto the plane across the axis).
		/// </summary>
		public static float Angle(Vector3 from, Vector3 to, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			Vector3 a = from - n * Vector3.Dot(from, n);
			Vector3 b = to - n * Vector3.Dot(to, n);
			return (float)(Math.Atan2(Vector3.Dot(n, Vector3.Cross(a, b)), Vector3.Dot(a, b)) * 180.0 / Math.PI);
		}

		public static float GetAngleBetween(Vector3 from, Vector3 to, Vector3 axis)
		{
			return Angle(from, to, axis);
		}

		/// <summary>
		/// The rotation's angle around the x axis (the axis of the side view), measured on the
		/// given direction; GetRotationFromAngle turns it back into a rotation.
		/// </summary>
		public static float GetAngleFromRotation(Quaternion rotation, Vector3 direction)
		{
			return Angle(direction, rotation * direction, Vector3.right);
		}

		public static Quaternion GetRotationFromAngle(float angle)
		{
			return Quaternion.AngleAxis(angle, Vector3.right);
		}

		/// <summary>
		/// The angle in -180..180 degrees.
		/// </summary>
		public static float NormalizeAngle(this float angle)
		{
			angle %= 360f;
			return angle > 180f ? angle - 360f : angle < -180f ? angle + 360f : angle;
		}

		public static float Negative(this float value)
		{
			return -value;
		}

		public static bool Even(this int value)
		{
			return value % 2 == 0;
		}
		#endregion

		#region Vector components
		public static Vector3 X(this Vector3 v, float x)
		{
			return new Vector3(x, v.y, v.z);
		}

		public static Vector3 Y(this Vector3 v, float y)
		{
			return new Vector3(v.x, y, v.z);
		}

		/// <summary>
		/// Only the y component of the vector.
		/// </summary>
		public static Vector3 Y(this Vector3 v)
		{
			return new Vector3(0f, v.y, 0f);
		}

		public static Vector3 Z(this Vector3 v, float z)
		{
			return new Vector3(v.x, v.y, z);
		}
		#endregion

		#region Flags
		public static int IndexToFlag(this int index)
		{
			return 1 << index;
		}

		public static bool IsFlag(this int mask, int flag)
		{
			return (mask & flag) == flag;
		}

		public static bool IsFlag<T>(this T mask, T flag) where T : struct, Enum
		{
			return mask.HasFlag(flag);
		}

		public static int SetFlag<T>(this int mask, T flag, bool value) where T : struct, Enum
		{
			int bits = Convert.ToInt32(flag);
			return value ? mask | bits : mask & ~bits;
		}
		#endregion
	}
}
