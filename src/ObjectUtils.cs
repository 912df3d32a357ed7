using System;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Engine objects: copies, destruction and the engine's rule that a destroyed object counts
	/// as missing.
	/// </summary>
	public static class ObjectUtils
	{
		public static T Clone<T>(this T original) where T : UnityEngine.Object
		{
			return UnityEngine.Object.Instantiate(original);
		}

		public static T Clone<T>(this T original, Vector3 position, Quaternion rotation) where T : UnityEngine.Object
		{
			return UnityEngine.Object.Instantiate(original, position, rotation);
		}

		/// <summary>
		/// Assigned and, for an engine object, not destroyed.
		/// </summary>
		public static bool IsAlive<T>(this T obj) where T : class
		{
			UnityEngine.Object engineObject = obj as UnityEngine.Object;
			return engineObject is not null ? engineObject != null : obj != null;
		}

		/// <summary>
		/// Assigned, even if destroyed since.
		/// </summary>
		public static bool IsAssigned<T>(this T obj) where T : class
		{
			return !ReferenceEquals(obj, null);
		}

		public static bool IsDestroyed<T>(this T obj) where T : class
		{
			return IsAssigned(obj) && !IsAlive(obj);
		}

		/// <summary>
		/// The getter's value for a live object, default for a missing one.
		/// </summary>
		public static TResult SafeGet<T, TResult>(this T obj, Func<T, TResult> getter, TResult defaultValue = default(TResult)) where T : class
		{
			return IsAlive(obj) ? getter(obj) : defaultValue;
		}

		public static void DestroySelf(this UnityEngine.Object obj)
		{
			UnityEngine.Object.Destroy(obj);
		}

		public static void Destroy(this UnityEngine.Object obj)
		{
			UnityEngine.Object.Destroy(obj);
		}
	}
}
