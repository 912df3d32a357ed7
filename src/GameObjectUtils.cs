using System.Collections.Generic;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Game object helpers.
	/// </summary>
	public static class GameObjectUtils
	{
		/// <summary>
		/// Sets the active state only when it differs; a missing object is skipped.
		/// </summary>
		public static void ChangeActive(this GameObject gameObject, bool active)
		{
			if (gameObject != null && gameObject.activeSelf != active)
			{
				gameObject.SetActive(active);
			}
		}

		public static GameObject CreateChild(this GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.ResetPRS(parent.transform);
			return child;
		}

		/// <summary>
		/// Sets the layer of the object and of all its children.
		/// </summary>
		public static void SetChildrenLayer(this GameObject gameObject, int layer, bool includeInactive = true)
		{
			foreach (Transform t in gameObject.GetComponentsInChildren<Transform>(includeInactive))
			{
				t.gameObject.layer = layer;
			}
		}

		/// <summary>
		/// The object's component of the type, added first when missing and create is set.
		/// </summary>
		public static T GetComponent<T>(this GameObject gameObject, bool create) where T : Component
		{
			T component = gameObject.GetComponent<T>();
			return component == null && create ? gameObject.AddComponent<T>() : component;
		}

		/// <summary>
		/// Adds the object's components that implement the interface to the list.
		/// </summary>
		public static void GetMoreInterfaceComponents<T>(this GameObject gameObject, List<T> results) where T : class
		{
			foreach (Component component in gameObject.GetComponents<Component>())
			{
				if (component is T)
				{
					results.Add(component as T);
				}
			}
		}
	}
}
