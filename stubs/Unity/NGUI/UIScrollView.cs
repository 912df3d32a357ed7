// Stands in for NGUI 3.x (UIScrollView): scrolling moves the content and the panel's clip offset
// together; there is no dragging or momentum.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal, Vertical, Unrestricted
	}

	public Movement movement = Movement.Horizontal;
	public bool restrictWithinPanel = true;

	private bool _started;
	private Vector3 _startPosition;
	private Vector2 _startClipOffset;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }
	public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
	public bool canMoveVertically { get { return movement != Movement.Horizontal; } }

	// Bounds of the widgets inside, in the scroll view's space.
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	public void Scroll(float delta)
	{
		Remember();
		MoveRelative(new Vector3(canMoveHorizontally ? delta : 0f, canMoveVertically ? delta : 0f));
	}

	// Nothing is drawn, so the content never needs moving back inside the panel.
	public bool RestrictWithinBounds(bool instant)
	{
		return false;
	}

	public void ResetPosition()
	{
		Remember();
		MoveRelative(_startPosition - transform.localPosition);
	}

	private void Remember()
	{
		if (!_started)
		{
			_started = true;
			_startPosition = transform.localPosition;
			var p = panel;
			_startClipOffset = p != null ? p.clipOffset : Vector2.zero;
		}
	}

	private void MoveRelative(Vector3 offset)
	{
		transform.localPosition += offset;
		var p = panel;
		if (p != null)
		{
			var clip = p.clipOffset;
			p.clipOffset = new Vector2(clip.x - offset.x, clip.y - offset.y);
		}
	}
}
