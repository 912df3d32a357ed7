/*
 * Keeps a serialized target object and method name and calls that method with no arguments on
 * Invoke. The method is found by reflection once, lazily through canInvoke or through an explicit
 * Initialize, and cached in non-serialized fields. A GameObject target skips the lookup and gets
 * the name through SendMessage instead.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Calls the parameterless method _methodName on _target (a component, or a GameObject, which
	/// gets it as a message).
	/// </summary>
	[Serializable]
	public class MessageDelegate
	{
		const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		[SerializeField]
		UnityEngine.Object _target;
		[SerializeField]
		string _methodName;

		[NonSerialized]
		MethodInfo _method;
		[NonSerialized]
		bool _initialized;

		public static MessageDelegate Create(UnityEngine.Object target, string methodName)
		{
			var d = new MessageDelegate();
			d._target = target;
			d._methodName = methodName;
			return d;
		}

		public bool canInvoke
		{
			get
			{
				if (!_initialized)
				{
					Initialize(false);
				}
				return _target != null && (_method != null || _target is GameObject);
			}
		}

		/// <summary>
		/// Clears the cached method and looks it up again, returning false and optionally logging
		/// when nothing callable is found.
		/// </summary>
		public bool Initialize(bool logErrors = true)
		{
			_initialized = true;
			_method = null;

			if (_target == null || string.IsNullOrEmpty(_methodName))
			{
				return Fail(logErrors, "no target or method");
			}

			if (_target is GameObject)
			{
				return true;
			}

			// Private methods of base classes are only found on the class that declares them.
			for (var t = _target.GetType(); t != null && _method == null; t = t.BaseType)
			{
				// Walks from the target's own type up through its bases and takes the first
				// parameterless match, so a subclass override wins over the base declaration.
				_method = t.GetMethod(_methodName, Flags | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			}

			return _method != null || Fail(logErrors, "no method " + _methodName + " in " + _target.GetType().Name);
		}

		public void Invoke()
		{
			if (!canInvoke)
			{
				return;
			}

			var go = _target as GameObject;
			if (go != null)
			{
				go.SendMessage(_methodName);
			}
			else
			{
				// Static methods are called with no instance.
				_method.Invoke(_method.IsStatic ? null : _target, null);
			}
		}

		bool Fail(bool logErrors, string reason)
		{
			if (logErrors)
			{
				Debug.LogError("Can't initialize message delegate: " + reason);
			}
			return false;
		}
	}
}
