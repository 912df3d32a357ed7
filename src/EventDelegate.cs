/*
 * Subscribes plain Action receivers, or Action<T> ones for static events, to an event that
 * serialized settings name, found by reflection on the target's type or on a named type.
 * Initialize must run first: it finds the event and builds an EventHandlers, and until it
 * succeeds, adding and removing do nothing. EventHandlers compiles a handler of the event's own
 * delegate type around each receiver and remembers it, so Remove unsubscribes the very handler Add
 * subscribed.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Subscribes receivers to the event _eventName of the component in _target. The maker's own
	/// class, not NGUI's EventDelegate.
	/// </summary>
	[Serializable]
	public class EventDelegate
	{
		[SerializeField]
		UnityEngine.Object _target;
		[SerializeField]
		string _eventName;

		/// <summary>
		/// Runtime only; it stays null after deserialization until Initialize rebuilds it.
		/// </summary>
		[NonSerialized]
		EventHandlers _handlers;

		public bool hasArg
		{
			get { return _handlers != null && _handlers.hasArg; }
		}

		public bool Initialize()
		{
			// A null target or an empty or missing event name leaves _handlers null, and
			// Initialize returns false.
			_handlers = _target != null ? EventHandlers.Create(_target.GetType(), _eventName, BindingFlags.Instance) : null;
			return _handlers != null;
		}

		public void AddReceiver(Action receiver)
		{
			if (_handlers != null)
			{
				// The target is the instance whose add accessor is called.
				_handlers.Add(_target, receiver);
			}
		}

		public void RemoveReceiver(Action receiver)
		{
			if (_handlers != null)
			{
				_handlers.Remove(_target, receiver);
			}
		}
	}

	/// <summary>
	/// Subscribes receivers to the static event _eventName of the type named _typeName.
	/// </summary>
	[Serializable]
	public class StaticEventDelegate
	{
		[SerializeField]
		string _typeName;
		[SerializeField]
		string _eventName;

		[NonSerialized]
		EventHandlers _handlers;

		public bool hasArg
		{
			get { return _handlers != null && _handlers.hasArg; }
		}

		public bool Initialize()
		{
			// An unknown type name gives null, which falls through to the logged error below.
			var type = ReflectionUtils.DeserializeType(_typeName);
			_handlers = type != null ? EventHandlers.Create(type, _eventName, BindingFlags.Static) : null;
			if (_handlers == null)
			{
				Debug.LogError("No static event " + _eventName + " in " + _typeName);
			}
			return _handlers != null;
		}

		public void AddReceiver(Action receiver)
		{
			if (_handlers != null)
			{
				// Null instance, because the accessor is static.
				_handlers.Add(null, receiver);
			}
		}

		public void RemoveReceiver(Action receiver)
		{
			if (_handlers != null)
			{
				_handlers.Remove(null, receiver);
			}
		}

		/// <summary>
		/// For an event with one argument; the receiver gets it as T.
		/// </summary>
		public void AddReceiver<T>(Action<T> receiver)
		{
			if (_handlers != null)
			{
				_handlers.Add(null, receiver);
			}
		}

		public void RemoveReceiver<T>(Action<T> receiver)
		{
			if (_handlers != null)
			{
				_handlers.Remove(null, receiver);
			}
		}
	}

	/// <summary>
	/// Wraps receivers into handlers of the event's own delegate type and remembers them, so the
	/// same receiver can be removed again.
	/// </summary>
	class EventHandlers
	{
		readonly EventInfo _event;
		/// <summary>
		/// Maps each receiver to its compiled handler; lookups use delegate equality, so an equal
		/// receiver finds the same handler.
		/// </summary>
		readonly Dictionary<Delegate, Delegate> _handlers = new Dictionary<Delegate, Delegate>();

		EventHandlers(EventInfo eventInfo)
		{
			_event = eventInfo;
		}

		public bool hasArg
		{
			get { return Parameters().Length > 0; }
		}

		public static EventHandlers Create(Type type, string name, BindingFlags binding)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}

			// DeclaredOnly on each base type in turn also reaches private events that base classes
			// declare, which a single lookup on the derived type would miss.
			for (var t = type; t != null; t = t.BaseType)
			{
				var e = t.GetEvent(name, binding | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (e != null)
				{
					return new EventHandlers(e);
				}
			}
			return null;
		}

		ParameterInfo[] Parameters()
		{
			return _event.EventHandlerType.GetMethod("Invoke").GetParameters();
		}

		public void Add(object target, Delegate receiver)
		{
			// A receiver that is already subscribed is skipped, so it never gets called twice.
			if (receiver == null || _handlers.ContainsKey(receiver))
			{
				return;
			}

			var handler = Wrap(receiver);
			_handlers.Add(receiver, handler);
			// true also returns a non-public accessor.
			_event.GetAddMethod(true).Invoke(target, new object[] { handler });
		}

		public void Remove(object target, Delegate receiver)
		{
			Delegate handler;
			if (receiver != null && _handlers.TryGetValue(receiver, out handler))
			{
				_handlers.Remove(receiver);
				_event.GetRemoveMethod(true).Invoke(target, new object[] { handler });
			}
		}

		Delegate Wrap(Delegate receiver)
		{
			var parameters = new List<ParameterExpression>();
			foreach (var p in Parameters())
			{
				parameters.Add(Expression.Parameter(p.ParameterType, p.Name));
			}

			// A receiver with one argument gets the event's first argument, converted.
			var receiverArgs = new List<Expression>();
			var receiverParameters = receiver.GetType().GetMethod("Invoke").GetParameters();
			// For example, an event of Action<int, string> with a receiver of Action<object>
			// builds (int a, string b) => receiver((object)a); a receiver without parameters is
			// called with none.
			if (receiverParameters.Length == 1 && parameters.Count > 0)
			{
				receiverArgs.Add(Expression.Convert(parameters[0], receiverParameters[0].ParameterType));
			}

			var call = Expression.Invoke(Expression.Constant(receiver), receiverArgs);
			return Expression.Lambda(_event.EventHandlerType, call, parameters).Compile();
		}
	}
}
