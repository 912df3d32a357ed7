using System;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Transform helpers: PRS stands for position, rotation and scale.
	/// </summary>
	public static class TransformUtils
	{
		/// <summary>
		/// Puts the transform under the parent at its origin, unrotated and unscaled.
		/// </summary>
		public static void ResetPRS(this Transform transform, Transform parent)
		{
			ResetPR(transform, parent);
			transform.localScale = Vector3.one;
		}

		/// <summary>
		/// Resets the local position, rotation and scale, keeping the parent.
		/// </summary>
		public static void ResetPRS(this Transform transform)
		{
			ResetPRS(transform, transform.parent);
		}

		public static void ResetPR(this Transform transform, Transform parent)
		{
			transform.SetParent(parent, false);
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
		}

		/// <summary>
		/// Takes the source's world position and rotation and its local scale.
		/// </summary>
		public static void AssignPRSFrom(this Transform transform, Transform source)
		{
			SetFromTransform(transform, source);
			transform.localScale = source.localScale;
		}

		public static void SetFromTransform(this Transform transform, Transform source)
		{
			transform.position = source.position;
			transform.rotation = source.rotation;
		}

		/// <summary>
		/// Whether the other transform is this one or below it.
		/// </summary>
		public static bool IsParentOf(this Transform transform, Transform other)
		{
			for (Transform t = other; t != null; t = t.parent)
			{
				if (t == transform)
				{
					return true;
				}
			}
			return false;
		}

		public static Transform[] GetChildren(this Transform transform)
		{
			Transform[] children = new Transform[transform.childCount];
			for (int i = 0; i < children.Length; i++)
			{
				children[i] = transform.GetChild(i);
			}
			return children;
		}

		public static void DestroyChildren(this Transform transform)
		{
			foreach (Transform child in GetChildren(transform))
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}

		public static void ForEachChildren(this Transform transform, Action<Transform> action)
		{
			foreach (Transform child in GetChildren(transform))
			{
				action(child);
			}
		}

		/// <summary>
		/// Destroys the child held in the field and puts a new empty one with the name in its place.
		/// </summary>
		public static Transform RecreateChild(this Transform transform, ref Transform child, string name)
		{
			if (child != null)
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
			child = new GameObject(name).transform;
			child.ResetPRS(transform);
			return child;
		}
	}
}
