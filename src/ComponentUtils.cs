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
		public static T Instantiate<T>(T prefab, Action<T> init) where T : Component
		{
			GameObject source = prefab.gameObject;
			bool active = source.activeSelf;
			source.SetActive(false);
			T instance = UnityEngine.Object.Instantiate(prefab);
			source.SetActive(active);
			init.SafeInvoke(instance);
			instance.gameObject.SetActive(active);
			return instance;
		}

		public static void DestroyGameObject(this Component component)
		{
			UnityEngine.Object.Destroy(component.gameObject);
		}
	}
}
