// Stands in for NGUI 3.x (UIRect): the base of widgets and panels. Nothing is drawn or laid out.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	// Anchors are not laid out here: nothing is drawn, so there is nothing to re-align.
	public void UpdateAnchors()
	{
	}
}
