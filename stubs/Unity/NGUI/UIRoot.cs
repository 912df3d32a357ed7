// Stands in for NGUI 3.x (UIRoot): the UI's virtual height and the pixel-to-unit ratio.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	public int activeHeight { get { return manualHeight; } }

	// UI units per screen pixel.
	public float pixelSizeAdjustment { get { return Screen.height > 0 ? (float)activeHeight / Screen.height : 1f; } }
}
