using UnityEngine;

namespace Vellatix.Debugging
{
	/// <summary>
	/// Debug drawing of shapes.
	/// </summary>
	public static class DebugExtension
	{
		/// <summary>
		/// Draws a capsule between two points as its axis and the lines along its sides.
		/// </summary>
		public static void DrawCapsule(Vector3 start, Vector3 end, float radius)
		{
			Vector3 side = Vector3.Cross(end - start, Vector3.forward).normalized * radius;
			Debug.DrawLine(start, end);
			Debug.DrawLine(start + side, end + side);
			Debug.DrawLine(start - side, end - side);
		}
	}
}
