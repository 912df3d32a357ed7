// Stands in for NGUI 3.x (UIWidget, UILabel, UITexture): widgets keep their state (colour, depth,
// size, pivot, text, texture, panel membership); nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight
	}

	[SerializeField] private Color _color = Color.white;
	[SerializeField] private Pivot _pivot = Pivot.Center;
	[SerializeField] private int _width = 100;
	[SerializeField] private int _height = 100;
	[SerializeField] private int _depth;

	public Color color { get { return _color; } set { _color = value; } }
	public override float alpha { get { return _color.a; } set { _color.a = value; } }
	public Pivot pivot { get { return _pivot; } set { _pivot = value; } }
	public int width { get { return _width; } set { _width = Mathf.Max(value, 2); } }
	public int height { get { return _height; } set { _height = Mathf.Max(value, 2); } }
	public int depth { get { return _depth; } set { _depth = value; } }
	public UIPanel panel { get; private set; }

	// Share of the size that lies left of and below the pivot: (0,0) bottom-left, (1,1) top-right.
	public Vector2 pivotOffset
	{
		get
		{
			int p = (int)_pivot;
			return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
		}
	}

	protected virtual void OnEnable()
	{
		panel = GetComponentInParent<UIPanel>();
		if (panel != null && !panel.widgets.Contains(this))
		{
			panel.widgets.Add(this);
		}
	}

	protected virtual void OnDisable()
	{
		if (panel != null)
		{
			panel.widgets.Remove(this);
		}
		panel = null;
	}

	// The widget's rectangle in relativeParent's space.
	public Bounds CalculateBounds(Transform relativeParent)
	{
		var offset = pivotOffset;
		var min = new Vector3(-offset.x * _width, -offset.y * _height);
		var max = new Vector3(min.x + _width, min.y + _height);
		var a = relativeParent.InverseTransformPoint(transform.TransformPoint(min));
		var bounds = new Bounds(a, Vector3.zero);
		bounds.Encapsulate(relativeParent.InverseTransformPoint(transform.TransformPoint(new Vector3(min.x, max.y))));
		bounds.Encapsulate(relativeParent.InverseTransformPoint(transform.TransformPoint(max)));
		bounds.Encapsulate(relativeParent.InverseTransformPoint(transform.TransformPoint(new Vector3(max.x, min.y))));
		return bounds;
	}
}

public class UILabel : UIWidget
{
	public string text;

	// No font is measured: the text is taken to fill the widget.
	public Vector2 printedSize { get { return new Vector2(width, height); } }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
