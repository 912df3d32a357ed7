// Stands in for the Unity engine: the player loop and the registry of live objects (engine internals, not Unity's API).
// Messages are found by name on each MonoBehaviour (any access level), as in Unity. A frame runs, in order:
// scene loads, FixedUpdate steps (each Start, FixedUpdate, WaitForFixedUpdate coroutines), Start, Update, Invoke,
// coroutines (null, numbers, WaitForSeconds, nested, CustomYieldInstruction, AsyncOperation), Start, LateUpdate,
// WaitForEndOfFrame coroutines; objects passed to Destroy go after each of these phases. As in Unity, a behaviour
// enabled during the frame gets Start before the first of its updates that the frame still runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Engine
	{
		internal enum Wait { Frame, Seconds, Fixed, EndOfFrame, Coroutine, Custom, Operation }

		internal sealed class Messages
		{
			public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause, OnApplicationFocus, OnApplicationQuit;
		}

		sealed class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public double time;
			public float repeat;
		}

		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, Messages> _messages = new Dictionary<Type, Messages>();
		static readonly Dictionary<(Type, string, Type), MethodInfo> _sendTargets = new Dictionary<(Type, string, Type), MethodInfo>();
		static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> _pendingStart = new List<MonoBehaviour>();
		static readonly List<ScriptableObject> _scriptables = new List<ScriptableObject>();
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly List<Invocation> _invokes = new List<Invocation>();
		static readonly List<(Object obj, double time)> _destroyQueue = new List<(Object, double)>();
		static double _lastFrameRealtime;

		internal static double lastFrameRealtime { get { return _lastFrameRealtime; } }

		static Engine() { _lastFrameRealtime = Time.realNow; }

		// Registry

		internal static void Register(GameObject go)
		{
			go._scene = SceneManager.sceneForNewObjects;
			_objects.Add(go);
		}

		internal static List<GameObject> RootObjects(int scene)
		{
			return _objects.FindAll(go => !go._destroyed && go._transform._parent == null && go._scene == scene);
		}

		internal static int RootIndex(Transform t) { return RootObjects(t.gameObject._scene).IndexOf(t.gameObject); }

		internal static List<T> FindObjects<T>(Type type, bool first = false) where T : class
		{
			var result = new List<T>();
			foreach (var go in _objects)
			{
				if (go._destroyed || !go._activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					result.Add(go as T);
				foreach (var c in go._components)
					if (!c._destroyed && type.IsInstanceOfType(c))
						result.Add(c as T);
				if (first && result.Count > 0)
					return result;
			}
			foreach (var so in _scriptables)
				if (!so._destroyed && type.IsInstanceOfType(so))
					result.Add(so as T);
			return result;
		}

		internal static GameObject FindGameObject(string name)
		{
			int slash = name.IndexOf('/', 1);
			string first = slash < 0 ? name.TrimStart('/') : name.Substring(0, slash).TrimStart('/');
			foreach (var go in _objects)
			{
				if (go._destroyed || !go._activeInHierarchy)
					continue;
				if (slash < 0 && go.name == first)
					return go;
				if (slash >= 0 && go._transform._parent == null && go.name == first)
				{
					var t = go._transform.Find(name.Substring(slash + 1));
					if (t != null && t.gameObject._activeInHierarchy)
						return t.gameObject;
				}
			}
			return null;
		}

		// Messages

		internal static Messages GetMessages(Type type)
		{
			if (!_messages.TryGetValue(type, out var m))
			{
				Type stop = typeof(ScriptableObject).IsAssignableFrom(type) ? typeof(ScriptableObject) : typeof(MonoBehaviour);
				_messages[type] = m = new Messages
				{
					Awake = Find(type, stop, "Awake", 0),
					OnEnable = Find(type, stop, "OnEnable", 0),
					Start = Find(type, stop, "Start", 0),
					FixedUpdate = Find(type, stop, "FixedUpdate", 0),
					Update = Find(type, stop, "Update", 0),
					LateUpdate = Find(type, stop, "LateUpdate", 0),
					OnDisable = Find(type, stop, "OnDisable", 0),
					OnDestroy = Find(type, stop, "OnDestroy", 0),
					OnApplicationPause = Find(type, stop, "OnApplicationPause", 1),
					OnApplicationFocus = Find(type, stop, "OnApplicationFocus", 1),
					OnApplicationQuit = Find(type, stop, "OnApplicationQuit", 0)
				};
			}
			return m;
		}

		static MethodInfo Find(Type type, Type stop, string name, int parameters)
		{
			for (var t = type; t != null && t != stop; t = t.BaseType)
				foreach (var m in t.GetMethods(AnyInstance))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameters)
						return m;
			return null;
		}

		// Calls a message; an exception is logged and the loop goes on, as in Unity. A message that returns IEnumerator runs as a coroutine.
		static void Call(Object target, MethodInfo method, params object[] args)
		{
			if (method == null)
				return;
			try
			{
				var result = method.Invoke(target, args.Length == 0 ? null : args);
				// Any message that returns IEnumerator starts a coroutine here, Awake and Update
				// included, whereas Unity runs Start this way but reports an error when Awake or
				// Update returns IEnumerator.
				if (result is IEnumerator routine && target is MonoBehaviour mb)
					StartCoroutine(mb, routine, method.Name);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, target);
			}
			catch (Exception e)
			{
				Debug.LogException(e, target);
			}
		}

		internal static void CallByName(Object target, string methodName, params object[] args)
		{
			var method = Find(target.GetType(), typeof(Object), methodName, args.Length);
			if (method == null)
				Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + methodName + " couldn't be called.");
			else
				Call(target, method, args);
		}

		internal static bool SendMessage(GameObject go, string methodName, object value)
		{
			bool received = false;
			foreach (var c in go._components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb._destroyed)
					continue;
				var key = (mb.GetType(), methodName, value?.GetType());
				if (!_sendTargets.TryGetValue(key, out var method))
				{
					for (var t = mb.GetType(); t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
					{
						foreach (var m in t.GetMethods(AnyInstance))
						{
							if (m.Name != methodName || m.IsGenericMethodDefinition)
								continue;
							var ps = m.GetParameters();
							if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
							{
								method = m;
								break;
							}
							if (ps.Length == 0 && method == null)
								method = m;
						}
					}
					_sendTargets[key] = method;
				}
				if (method == null)
					continue;
				received = true;
				if (method.GetParameters().Length == 0)
					Call(mb, method);
				else
					Call(mb, method, value);
			}
			return received;
		}

		internal static void SendToAll(Func<Messages, MethodInfo> message, params object[] args)
		{
			foreach (var mb in _behaviours.ToArray())
				if (!mb._destroyed && mb._gameObject._activeInHierarchy)
					Call(mb, message(mb._messages), args);
		}

		// Life cycle

		internal static Component AddComponent(GameObject go, Type type, bool live)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type " + type);
				return null;
			}
			if (type == typeof(Transform))
				return go._transform;
			foreach (var attribute in type.GetCustomAttributes(true))
			{
				if (attribute.GetType().Name != "RequireComponent" && attribute.GetType().Name != "RequireComponentAttribute")
					continue;
				foreach (var required in RequiredTypes(attribute))
					if (go.GetComponent(required) == null)
						AddComponent(go, required, live);
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = go;
			go._components.Add(c);
			if (live && go._activeInHierarchy && c is MonoBehaviour mb)
			{
				AwakeBehaviour(mb);
				Enable(mb);
			}
			return c;
		}

		static IEnumerable<Type> RequiredTypes(object attribute)
		{
			foreach (var f in attribute.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (f.FieldType == typeof(Type) && f.GetValue(attribute) is Type t)
					yield return t;
		}

		static void AwakeBehaviour(MonoBehaviour mb)
		{
			mb._awoken = true;
			mb._messages = GetMessages(mb.GetType());
			_behaviours.Add(mb);
			Call(mb, mb._messages.Awake);
		}

		static void Enable(MonoBehaviour mb)
		{
			if (mb._enabled && !mb._enableCalled && !mb._destroyed && mb._gameObject._activeInHierarchy)
			{
				mb._enableCalled = true;
				if (!mb._started)
					_pendingStart.Add(mb);
				Call(mb, mb._messages.OnEnable);
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (mb._enableCalled)
			{
				mb._enableCalled = false;
				Call(mb, mb._messages.OnDisable);
			}
		}

		// Awake and OnEnable of each behaviour in turn, as the object becomes active in the hierarchy.
		internal static void Activate(GameObject go)
		{
			foreach (var c in go._components.ToArray())
			{
				if (!go._activeInHierarchy)
					return;
				if (c is MonoBehaviour mb && !mb._destroyed)
				{
					if (!mb._awoken)
						AwakeBehaviour(mb);
					Enable(mb);
				}
			}
		}

		// Coroutines stop when the object goes inactive, as in Unity.
		internal static void Deactivate(GameObject go)
		{
			foreach (var c in go._components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					StopCoroutines(mb, r => true);
					Disable(mb);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b is MonoBehaviour mb && mb._awoken && !mb._destroyed && mb._gameObject._activeInHierarchy)
			{
				if (mb._enabled)
					Enable(mb);
				else
					Disable(mb);
			}
		}

		internal static void Awake(ScriptableObject so)
		{
			if (so._awoken)
				return;
			so._awoken = true;
			_scriptables.Add(so);
			var messages = GetMessages(so.GetType());
			Call(so, messages.Awake);
			so._enableCalled = true;
			Call(so, messages.OnEnable);
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj == null || obj._destroyPending)
				return;
			obj._destroyPending = true;
			_destroyQueue.Add((obj, Time._time + t));
		}

		static void ProcessDestroys()
		{
			for (int i = 0; i < _destroyQueue.Count; i++)
			{
				var (obj, time) = _destroyQueue[i];
				if (time > Time._time)
					continue;
				_destroyQueue.RemoveAt(i--);
				DestroyImmediate(obj);
			}
		}

		internal static void DestroyImmediate(Object obj)
		{
			if (obj == null)
				return;
			obj._destroyPending = true;
			switch (obj)
			{
				case GameObject go:
					var tree = new List<GameObject>();
					CollectTree(go, tree);
					if (go._activeInHierarchy)
					{
						foreach (var g in tree)
						{
							if (g._activeInHierarchy)
							{
								g._activeInHierarchy = false;
								Deactivate(g);
							}
						}
					}
					foreach (var g in tree)
						foreach (var c in g._components.ToArray())
							DestroyComponent(c);
					foreach (var g in tree)
						g._destroyed = true;
					go._transform._parent?._children.Remove(go._transform);
					break;
				case Transform t:
					Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject " + t.name + " instead.");
					break;
				case Component c:
					DestroyComponent(c);
					c._gameObject._components.Remove(c);
					break;
				case ScriptableObject so:
					var messages = GetMessages(so.GetType());
					if (so._enableCalled)
					{
						so._enableCalled = false;
						Call(so, messages.OnDisable);
					}
					if (so._awoken)
						Call(so, messages.OnDestroy);
					so._destroyed = true;
					_scriptables.Remove(so);
					break;
				default:
					obj._destroyed = true;
					break;
			}
		}

		static void CollectTree(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (var child in go._transform._children)
				CollectTree(child.gameObject, tree);
		}

		static void DestroyComponent(Component c)
		{
			if (c._destroyed)
				return;
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb, r => true);
				CancelInvoke(mb, null);
				Disable(mb);
				if (mb._awoken)
					Call(mb, mb._messages.OnDestroy);
			}
			c._destroyed = true;
		}

		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (mb._destroyed || !mb._gameObject._activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!", mb);
				return null;
			}
			var c = new Coroutine { _owner = mb, _routine = routine, _methodName = methodName };
			_coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, string methodName, object value)
		{
			for (var t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (var m in t.GetMethods(AnyInstance))
				{
					if (m.Name != methodName || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
						continue;
					int count = m.GetParameters().Length;
					if (count > 1 || count == 1 && value == null && m.GetParameters()[0].ParameterType.IsValueType)
						continue;
					IEnumerator routine;
					try
					{
						routine = (IEnumerator)m.Invoke(mb, count == 0 ? null : new[] { value });
					}
					catch (TargetInvocationException e)
					{
						Debug.LogException(e.InnerException ?? e, mb);
						return null;
					}
					return StartCoroutine(mb, routine, methodName);
				}
			}
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!", mb);
			return null;
		}

		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
		{
			foreach (var c in _coroutines)
				if (c._owner == (object)mb && !c._done && match(c))
					c._done = true;
		}

		// Runs the coroutine up to its next yield and notes what it waits for.
		static void Step(Coroutine c)
		{
			while (!c._done)
			{
				bool more;
				try
				{
					more = c._routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e, c._owner);
					more = false;
				}
				if (!more || c._done)
				{
					c._done = true;
					return;
				}
				object current = c._routine.Current;
				c._frame = Time._frameCount;
				c._waitFor = current;
				switch (current)
				{
					case WaitForSeconds w:
						c._wait = Wait.Seconds;
						c._until = (float)Time.time + w._seconds;
						return;
					case WaitForFixedUpdate _:
						c._wait = Wait.Fixed;
						return;
					case WaitForEndOfFrame _:
						c._wait = Wait.EndOfFrame;
						return;
					case Coroutine child:
						if (child._done)
							continue;
						c._wait = Wait.Coroutine;
						return;
					case CustomYieldInstruction custom:
						c._wait = Wait.Custom;
						if (KeepWaiting(c))
							return;
						continue;
					case AsyncOperation _:
						c._wait = Wait.Operation;
						return;
					case IEnumerator nested:
						var inner = new Coroutine { _owner = c._owner, _routine = nested };
						_coroutines.Add(inner);
						Step(inner);
						if (inner._done)
							continue;
						c._waitFor = inner;
						c._wait = Wait.Coroutine;
						return;
					default:
						c._wait = Wait.Frame;
						return;
				}
			}
		}

		static bool KeepWaiting(Coroutine c)
		{
			try
			{
				return ((CustomYieldInstruction)c._waitFor).keepWaiting;
			}
			catch (Exception e)
			{
				Debug.LogException(e, c._owner);
				c._done = true;
				return true;
			}
		}

		static bool Ready(Coroutine c, Wait stage)
		{
			bool nextFrame = stage == Wait.Frame && c._frame < Time._frameCount;
			switch (c._wait)
			{
				case Wait.Frame: return nextFrame;
				case Wait.Seconds: return nextFrame && Time.time >= c._until;
				case Wait.Fixed: return stage == Wait.Fixed;
				case Wait.EndOfFrame: return stage == Wait.EndOfFrame;
				case Wait.Coroutine: return ((Coroutine)c._waitFor)._done;
				case Wait.Custom: return nextFrame && !KeepWaiting(c);
				case Wait.Operation: return nextFrame && ((AsyncOperation)c._waitFor).isDone;
				default: return false;
			}
		}

		static void ResumeCoroutines(Wait stage)
		{
			foreach (var c in _coroutines.ToArray())
				if (!c._done && Ready(c, stage) && !c._done)
					Step(c);
			_coroutines.RemoveAll(c => c._done);
		}

		// Invoke

		internal static void Invoke(MonoBehaviour mb, string methodName, float time, float repeatRate)
		{
			_invokes.Add(new Invocation { target = mb, method = methodName, time = Time._time + time, repeat = repeatRate });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string methodName)
		{
			_invokes.RemoveAll(i => i.target == (object)mb && (methodName == null || i.method == methodName));
		}

		internal static bool IsInvoking(MonoBehaviour mb, string methodName)
		{
			return _invokes.Exists(i => i.target == (object)mb && (methodName == null || i.method == methodName));
		}

		static void RunInvokes()
		{
			foreach (var i in _invokes.ToArray())
			{
				if (i.target._destroyed)
				{
					_invokes.Remove(i);
					continue;
				}
				if (i.time > Time._time || !i.target._gameObject._activeInHierarchy || !_invokes.Contains(i))
					continue;
				if (i.repeat >= 0f)
					i.time += i.repeat;
				else
					_invokes.Remove(i);
				CallByName(i.target, i.method);
			}
		}

		// The player loop

		static void RunStarts()
		{
			for (int round = 0; round < 10 && _pendingStart.Count > 0; round++)
			{
				var pending = _pendingStart.ToArray();
				_pendingStart.Clear();
				foreach (var mb in pending)
				{
					if (mb._started || mb._destroyed)
						continue;
					if (!mb._enableCalled)
						continue;
					mb._started = true;
					Call(mb, mb._messages.Start);
				}
			}
		}

		static void CallAll(Func<Messages, MethodInfo> message)
		{
			foreach (var mb in _behaviours.ToArray())
			{
				if (mb._destroyed || !mb._started || !mb._enableCalled)
					continue;
				var method = message(mb._messages);
				if (method != null)
					Call(mb, method);
			}
		}

		internal static void Frame()
		{
			double now = Time.realNow;
			float unscaled = (float)Math.Min(now - _lastFrameRealtime, Time.maximumDeltaTime);
			_lastFrameRealtime = now;
			Time._frameCount++;
			Time._unscaledDeltaTime = unscaled;
			Time._unscaledTime += unscaled;
			Time._deltaTime = unscaled * Time.timeScale;
			Time._time += Time._deltaTime;

			SceneManager.Update();
			ProcessDestroys();
			while (Time.fixedDeltaTime > 0f && Time._fixedTime + Time.fixedDeltaTime <= Time._time + 1e-6)
			{
				RunStarts();
				Time._inFixedTimeStep = true;
				Time._fixedTime += Time.fixedDeltaTime;
				Time._fixedUnscaledTime += Time.fixedDeltaTime;
				CallAll(m => m.FixedUpdate);
				ResumeCoroutines(Wait.Fixed);
				Time._inFixedTimeStep = false;
				ProcessDestroys();
			}
			RunStarts();
			CallAll(m => m.Update);
			ProcessDestroys();
			RunInvokes();
			ResumeCoroutines(Wait.Frame);
			ProcessDestroys();
			RunStarts();
			CallAll(m => m.LateUpdate);
			ProcessDestroys();
			ResumeCoroutines(Wait.EndOfFrame);
			ProcessDestroys();
			_behaviours.RemoveAll(b => b._destroyed);
			_objects.RemoveAll(go => go._destroyed);
		}

		internal static void Reset()
		{
			foreach (var go in _objects.ToArray())
				if (!go._destroyed && go._transform._parent == null)
					DestroyImmediate(go);
			foreach (var so in _scriptables.ToArray())
				DestroyImmediate(so);
			_objects.Clear();
			_behaviours.Clear();
			_pendingStart.Clear();
			_scriptables.Clear();
			_coroutines.Clear();
			_invokes.Clear();
			_destroyQueue.Clear();
			Resources.ClearCache();
			Time.Reset();
			_lastFrameRealtime = Time.realNow;
			SceneManager.Reset();
			PlayerPrefs.Unload();
			Application._quitRequested = false;
		}
	}
}
