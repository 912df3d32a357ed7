// Stands in for the Unity engine (UnityEngine.Object): names, Destroy, Instantiate (deep copy), Find, and Unity's rule that a destroyed object equals null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int _lastInstanceId;
		readonly int _instanceId = --_lastInstanceId;
		string _name = "";
		internal bool _destroyed;
		internal bool _destroyPending;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return _name; }
		internal virtual void SetName(string value) { _name = value ?? ""; }

		public int GetInstanceID() { return _instanceId; }

		public override string ToString() { return _destroyed ? "null" : name + " (" + GetType().FullName + ")"; }
		public override int GetHashCode() { return _instanceId; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		// Deferred to the end of the current phase of the frame, as in Unity.
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyImmediate(obj); }
		/// <summary>
		/// The allowDestroyingAssets flag is ignored. In Unity, destroying an asset is refused
		/// unless this flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyImmediate(obj); }
		public static void DontDestroyOnLoad(Object target) { SceneManagement.SceneManager.DontDestroyOnLoad(target); }

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Instantiate(original, parent, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindObjects<T>(typeof(T)).ToArray(); }

		public static Object FindObjectOfType(Type type)
		{
			var found = Engine.FindObjects<Object>(type, true);
			return found.Count > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjects<Object>(type).ToArray(); }
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public class UnityException : Exception
	{
		public UnityException() : base("A Unity Runtime error occurred!") { }
		public UnityException(string message) : base(message) { }
		public UnityException(string message, Exception innerException) : base(message, innerException) { }
	}
}
