// Stands in for NGUI 3.x (UIPanel, UIDrawCall.Clipping): panels keep their depth, alpha, clip
// region and widgets; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	public static readonly List<UIPanel> list = new List<UIPanel>();

	public readonly List<UIWidget> widgets = new List<UIWidget>();

	[SerializeField] private float _alpha = 1f;
	[SerializeField] private int _depth;
	[SerializeField] private UIDrawCall.Clipping _clipping = UIDrawCall.Clipping.None;
	[SerializeField] private Vector4 _clipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] private Vector2 _clipOffset;

	public override float alpha { get { return _alpha; } set { _alpha = Mathf.Clamp01(value); } }
	public int depth { get { return _depth; } set { _depth = value; } }
	public UIDrawCall.Clipping clipping { get { return _clipping; } set { _clipping = value; } }
	// x, y: centre; z, w: width and height.
	public Vector4 baseClipRegion { get { return _clipRange; } set { _clipRange = value; } }
	public Vector2 clipOffset { get { return _clipOffset; } set { _clipOffset = value; } }

	// Corners of the clip region in world space: bottom-left, top-left, top-right, bottom-right.
	public Vector3[] worldCorners
	{
		get
		{
			var size = GetViewSize();
			float x = _clipOffset.x + _clipRange.x, y = _clipOffset.y + _clipRange.y;
			float hw = size.x * 0.5f, hh = size.y * 0.5f;
			return new[]
			{
				transform.TransformPoint(new Vector3(x - hw, y - hh)),
				transform.TransformPoint(new Vector3(x - hw, y + hh)),
				transform.TransformPoint(new Vector3(x + hw, y + hh)),
				transform.TransformPoint(new Vector3(x + hw, y - hh))
			};
		}
	}

	// The clip region's size, or the screen's when the panel does not clip.
	public Vector2 GetViewSize()
	{
		if (_clipping != UIDrawCall.Clipping.None)
		{
			return new Vector2(_clipRange.z, _clipRange.w);
		}
		return new Vector2(Screen.width, Screen.height);
	}

	protected virtual void OnEnable()
	{
		list.Add(this);
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}
}

public class UIDrawCall
{
	public enum Clipping
	{
		None, TextureMask, SoftClip, ConstrainButDontClip
	}
}
