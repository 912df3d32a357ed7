using System;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Component helpers.
	/// </summary>
	public static class ComponentUtils
	{
		/// <summary>
		/// Copies the prefab and lets init set the copy up before its Awake runs.
		/// </summary>
		public static T Instantiate<T>(this T prefab, Action<T> init) where T : Component
		{
			return Instantiate(prefab, c => c.gameObject, init);
		}

		public static GameObject Instantiate(this GameObject prefab, Action<GameObject> init)
		{
			return Instantiate(prefab, g => g, init);
		}

		private static T Instantiate<T>(T prefab, Func<T, GameObject> gameObjectOf, Action<T> init) where T : UnityEngine.Object
		{
			bool active = gameObjectOf(prefab).activeSelf;
			gameObjectOf(prefab).SetActive(false);
			T instance = UnityEngine.Object.Instantiate(prefab);
			gameObjectOf(prefab).SetActive(active);
			init.SafeInvoke(instance);
			gameObjectOf(instance).SetActive(active);
			return instance;
		}

		public static void DestroyGameObject(this Component component)
		{
			UnityEngine.Object.Destroy(component.gameObject);
		}
	}
}
