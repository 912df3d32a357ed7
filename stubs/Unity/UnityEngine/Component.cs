// Stands in for the Unity engine (UnityEngine.Component, Behaviour, MonoBehaviour).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _gameObject;

		/// <summary>
		/// A destroyed component still gives back its game object and transform here, since neither
		/// getter checks for destruction, where Unity throws MissingReferenceException.
		/// </summary>
		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject?._transform; } }

		internal override string GetName() { return _gameObject != null ? _gameObject.name : base.GetName(); }

		internal override void SetName(string value)
		{
			if (_gameObject != null)
				_gameObject.name = value;
			else
				base.SetName(value);
		}

		public string tag
		{
			get { return _gameObject.tag; }
			set { _gameObject.tag = value; }
		}

		public bool CompareTag(string tag) { return _gameObject.CompareTag(tag); }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return _gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return _gameObject.GetComponents(type); }
		public void GetComponents<T>(List<T> results) { _gameObject.GetComponents(results); }
		public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return _gameObject.GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive) { return _gameObject.GetComponentInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void GetComponentsInChildren<T>(List<T> results) { _gameObject.GetComponentsInChildren(false, results); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { _gameObject.GetComponentsInChildren(includeInactive, results); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return _gameObject.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>(bool includeInactive = false) { return _gameObject.GetComponentInParent<T>(includeInactive); }
		public Component GetComponentInParent(Type type, bool includeInactive = false) { return _gameObject.GetComponentInParent(type, includeInactive); }
		public T[] GetComponentsInParent<T>() { return _gameObject.GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return _gameObject.GetComponentsInParent<T>(includeInactive); }

		public void SendMessage(string methodName) { _gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { _gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { _gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { _gameObject.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { _gameObject.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { _gameObject.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { _gameObject.SendMessageUpwards(methodName, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { _gameObject.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName) { _gameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { _gameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { _gameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { _gameObject.BroadcastMessage(methodName, parameter, options); }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				Engine.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled { get { return _enabled && _gameObject != null && _gameObject._activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		// Player loop state (see Engine).
		internal bool _awoken;
		internal bool _started;
		internal bool _enableCalled;
		internal Engine.Messages _messages;

		public bool useGUILayout { get; set; } = true;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) { return Engine.StartCoroutine(this, methodName, value); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c._routine == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c._methodName == methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Invoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
		public bool IsInvoking() { return Engine.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
	}
}
