// Stands in for NGUI 3.x (UICamera): its input events are plain static delegates (NGUI 3.7+ shapes).
// There is no input device, so nothing raises the drag events here; a screen size change raises
// onScreenResize.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public delegate void OnScreenResize();
	public delegate void VoidDelegate(GameObject go);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public static OnScreenResize onScreenResize;
	public static VoidDelegate onDragStart;
	public static VectorDelegate onDrag;
	public static VoidDelegate onDragEnd;

	private int _screenWidth = -1;
	private int _screenHeight = -1;

	private void Update()
	{
		if (_screenWidth == Screen.width && _screenHeight == Screen.height)
		{
			return;
		}
		bool first = _screenWidth < 0;
		_screenWidth = Screen.width;
		_screenHeight = Screen.height;
		if (!first && onScreenResize != null)
		{
			onScreenResize();
		}
	}
}
