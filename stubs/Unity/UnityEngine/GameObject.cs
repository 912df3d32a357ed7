// Stands in for the Unity engine (UnityEngine.GameObject): components, active state, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal Transform _transform;
		internal bool _activeSelf = true;
		internal bool _activeInHierarchy;
		internal bool _asset;
		internal int _scene;
		string _tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { RefreshActive(); }

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			RefreshActive();
			foreach (var type in components)
				AddComponent(type);
		}

		// Not yet active (RefreshActive brings it alive), or an asset that never is.
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			_asset = asset;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			if (!asset)
				Engine.Register(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for any
		/// other value.
		/// </summary>
		public int layer { get; set; }
		public bool isStatic { get; set; }
		public SceneManagement.Scene scene { get { return new SceneManagement.Scene(_transform.root.gameObject._scene); } }

		public string tag
		{
			get { return _tag; }
			// Any non-empty string is stored here, while Unity rejects a tag that is not defined
			// in its Tag Manager.
			set { _tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		/// <summary>
		/// Only the strings are compared here, so an undefined tag just gives false, where Unity
		/// logs an error that the tag is not defined.
		/// </summary>
		public bool CompareTag(string tag) { return _tag == tag; }

		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy { get { return _activeInHierarchy; } }

		// Active chain by activeSelf only: what the component searches use, so they work on prefab assets too.
		internal bool activeChain
		{
			get { return _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeChain); }
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value)
				return;
			_activeSelf = value;
			RefreshActive();
		}

		internal void RefreshActive()
		{
			var parent = _transform._parent;
			bool now = !_asset && !_destroyed && _activeSelf && (parent == null || parent.gameObject._activeInHierarchy);
			if (now == _activeInHierarchy)
				return;
			_activeInHierarchy = now;
			if (now)
				Engine.Activate(this);
			else
				Engine.Deactivate(this);
			foreach (var child in _transform._children.ToArray())
				child.gameObject.RefreshActive();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType, true); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (var c in _components)
				if (!c._destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (var c in _components)
				if (!c._destroyed && (c.GetType().Name == type || c.GetType().FullName == type))
					return c;
			return null;
		}

		public T[] GetComponents<T>() { var list = new List<T>(); GetComponents(list); return list.ToArray(); }
		public Component[] GetComponents(Type type) { var list = new List<Component>(); Collect(this, type, list, false, false, false); return list.ToArray(); }
		public void GetComponents<T>(List<T> results) { results.Clear(); Collect(this, typeof(T), results, false, false, false); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			var list = new List<Component>();
			Collect(this, type, list, true, includeInactive, true);
			return list.Count > 0 ? list[0] : null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { var list = new List<T>(); Collect(this, typeof(T), list, true, includeInactive, false); return list.ToArray(); }
		public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); Collect(this, typeof(T), results, true, includeInactive, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { var list = new List<Component>(); Collect(this, type, list, true, includeInactive, false); return list.ToArray(); }

		public T GetComponentInParent<T>(bool includeInactive = false) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }

		public Component GetComponentInParent(Type type, bool includeInactive = false)
		{
			for (var t = _transform; t != null; t = t._parent)
			{
				if (!includeInactive && !t.gameObject.activeChain)
					continue;
				var c = t.gameObject.GetComponent(type);
				if (c != null)
					return c;
			}
			return null;
		}

		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			var list = new List<T>();
			for (var t = _transform; t != null; t = t._parent)
				if (includeInactive || t.gameObject.activeChain)
					Collect(t.gameObject, typeof(T), list, false, true, false);
			return list.ToArray();
		}

		// Depth first, this object first, like Unity.
		static bool Collect<T>(GameObject go, Type type, List<T> results, bool children, bool includeInactive, bool firstOnly)
		{
			if (!includeInactive && !go.activeChain)
				return false;
			foreach (var c in go._components)
			{
				if (!c._destroyed && type.IsInstanceOfType(c))
				{
					results.Add((T)(object)c);
					if (firstOnly)
						return true;
				}
			}
			if (children)
				foreach (var child in go._transform._children)
					if (Collect(child.gameObject, type, results, true, includeInactive, firstOnly) && firstOnly)
						return true;
			return false;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!", this);
		}

		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for (var t = _transform; t != null; t = t._parent)
				received |= Engine.SendMessage(t.gameObject, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!", this);
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!Broadcast(this, methodName, parameter) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!", this);
		}

		static bool Broadcast(GameObject go, string methodName, object parameter)
		{
			bool received = Engine.SendMessage(go, methodName, parameter);
			foreach (var child in go._transform._children.ToArray())
				if (child.gameObject.activeChain)
					received |= Broadcast(child.gameObject, methodName, parameter);
			return received;
		}

		public static GameObject Find(string name) { return Engine.FindGameObject(name); }

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			var all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here (and null from
		/// FindGameObjectWithTag), unlike Unity, which throws a UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.FindObjects<GameObject>(typeof(GameObject)).FindAll(go => go.CompareTag(tag)).ToArray();
		}
	}
}
