// Stands in for NGUI 3.x (NGUITools, NGUIMath): the helpers src calls. No sound is played.
using UnityEngine;

public static class NGUITools
{
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (var camera in Object.FindObjectsOfType<Camera>())
		{
			if ((camera.cullingMask & mask) != 0)
			{
				return camera;
			}
		}
		return null;
	}

	public static void PlaySound(AudioClip clip, float volume, float pitch)
	{
	}

	public static T FindInParents<T>(Transform transform) where T : Component
	{
		return transform == null ? null : transform.GetComponentInParent<T>();
	}
}

public static class NGUIMath
{
	// Share of the remaining distance covered in deltaTime when easing at the given strength.
	public static float SpringLerp(float strength, float deltaTime)
	{
		return 1f - Mathf.Exp(-strength * Mathf.Min(deltaTime, 1f));
	}

	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		return CalculateRelativeWidgetBounds(relativeTo, content, false, true);
	}

	// Bounds of the enabled widgets on content (and under it with considerChildren), in
	// relativeTo's space; zero-sized at the origin when there are none.
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive, bool considerChildren)
	{
		var widgets = considerChildren ? content.GetComponentsInChildren<UIWidget>(considerInactive) : content.GetComponents<UIWidget>();
		var result = new Bounds(Vector3.zero, Vector3.zero);
		bool found = false;
		foreach (var widget in widgets)
		{
			if (!considerInactive && !widget.enabled)
			{
				continue;
			}
			var bounds = widget.CalculateBounds(relativeTo);
			if (found)
			{
				result.Encapsulate(bounds);
			}
			else
			{
				result = bounds;
				found = true;
			}
		}
		return result;
	}
}
