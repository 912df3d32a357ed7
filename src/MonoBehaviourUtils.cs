using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Singleton checks and coroutine helpers for behaviours. Coroutines started here are kept by
	/// their method, so the same method can be stopped or restarted without holding the Coroutine.
	/// </summary>
	public static class MonoBehaviourUtils
	{
		private static readonly ConditionalWeakTable<MonoBehaviour, Dictionary<MethodInfo, Coroutine>> _coroutines = new ConditionalWeakTable<MonoBehaviour, Dictionary<MethodInfo, Coroutine>>();

		#region Instances
		/// <summary>
		/// Makes the behaviour the scene's instance unless another live one exists; false for a
		/// duplicate.
		/// </summary>
		public static bool CheckInstance<T>(this T behaviour, ref T instance) where T : MonoBehaviour
		{
			if (instance != null && instance != behaviour)
			{
				return false;
			}
			instance = behaviour;
			return true;
		}

		/// <summary>
		/// Like CheckInstance for an instance that lives across scenes: the first one is kept
		/// through scene loads, a duplicate destroys its game object and gets false.
		/// </summary>
		public static bool CheckGlobalInstance<T>(this T behaviour, ref T instance) where T : MonoBehaviour
		{
			if (!CheckInstance(behaviour, ref instance))
			{
				UnityEngine.Object.Destroy(behaviour.gameObject);
				return false;
			}
			UnityEngine.Object.DontDestroyOnLoad(behaviour.gameObject);
			return true;
		}

		public static void ClearInstance<T>(this T behaviour, ref T instance) where T : MonoBehaviour
		{
			if (instance == behaviour)
			{
				instance = null;
			}
		}
		#endregion

		#region Coroutines by method
		private static Coroutine Start(MonoBehaviour behaviour, MethodInfo method, IEnumerator routine)
		{
			Coroutine coroutine = behaviour.StartCoroutine(routine);
			_coroutines.GetOrCreateValue(behaviour)[method] = coroutine;
			return coroutine;
		}

		private static void Stop(MonoBehaviour behaviour, MethodInfo method)
		{
			Dictionary<MethodInfo, Coroutine> coroutines;
			Coroutine coroutine;
			if (_coroutines.TryGetValue(behaviour, out coroutines) && coroutines.TryGetValue(method, out coroutine))
			{
				coroutines.Remove(method);
				if (coroutine != null)
				{
					behaviour.StopCoroutine(coroutine);
				}
			}
		}

		public static Coroutine StartCoroutine(this MonoBehaviour behaviour, Func<IEnumerator> routine)
		{
			return Start(behaviour, routine.Method, routine());
		}

		public static Coroutine StartCoroutine<T>(this MonoBehaviour behaviour, Func<T, IEnumerator> routine, T arg)
		{
			return Start(behaviour, routine.Method, routine(arg));
		}

		public static void StopCoroutine(this MonoBehaviour behaviour, Func<IEnumerator> routine)
		{
			Stop(behaviour, routine.Method);
		}

		public static void StopCoroutine<T>(this MonoBehaviour behaviour, Func<T, IEnumerator> routine)
		{
			Stop(behaviour, routine.Method);
		}

		/// <summary>
		/// Stops the coroutine of this method if it runs and starts it again.
		/// </summary>
		public static Coroutine RestartCoroutine(this MonoBehaviour behaviour, Func<IEnumerator> routine)
		{
			Stop(behaviour, routine.Method);
			return StartCoroutine(behaviour, routine);
		}

		public static Coroutine RestartCoroutine<T>(this MonoBehaviour behaviour, Func<T, IEnumerator> routine, T arg)
		{
			Stop(behaviour, routine.Method);
			return StartCoroutine(behaviour, routine, arg);
		}
		#endregion

		#region Waits
		/// <summary>
		/// A coroutine that waits while the condition holds for the behaviour, then calls back.
		/// </summary>
		public static Coroutine WaitWhile<T>(this T behaviour, Func<T, bool> condition, Action callback = null) where T : MonoBehaviour
		{
			return behaviour.StartCoroutine(C_WaitWhile(behaviour, condition, callback));
		}

		public static Coroutine WaitForEndOfFrame(this MonoBehaviour behaviour, Action callback)
		{
			return behaviour.StartCoroutine(C_Wait(new WaitForEndOfFrame(), callback));
		}

		public static Coroutine WaitTime(this MonoBehaviour behaviour, float seconds, Action callback)
		{
			return behaviour.StartCoroutine(C_Wait(new WaitForSeconds(seconds), callback));
		}

		/// <summary>
		/// Calls update every frame with the progress 0..1 over the given game time, ending with 1.
		/// </summary>
		public static Coroutine StartGameTimeUpdate(this MonoBehaviour behaviour, float time, Action<float> update)
		{
			return behaviour.StartCoroutine(C_GameTimeUpdate(time, update));
		}

		private static IEnumerator C_WaitWhile<T>(T behaviour, Func<T, bool> condition, Action callback)
		{
			while (condition(behaviour))
			{
				yield return null;
			}
			callback.SafeInvoke();
		}

		private static IEnumerator C_Wait(object instruction, Action callback)
		{
			yield return instruction;
			callback.SafeInvoke();
		}

		private static IEnumerator C_GameTimeUpdate(float time, Action<float> update)
		{
			for (float elapsed = 0f; elapsed < time; elapsed += Time.deltaTime)
			{
				update(elapsed / time);
				yield return null;
			}
			update(1f);
		}
		#endregion
	}
}
