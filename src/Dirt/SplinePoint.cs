using UnityEngine;

namespace Vellatix.Dirt
{
	/// <summary>
	/// A point of a track relief spline: x is forward distance, y is height.
	/// </summary>
	public class SplinePoint
	{
		public Vector2 pos;

		public SplinePoint()
		{
		}

		public SplinePoint(Vector2 pos)
		{
			this.pos = pos;
		}
	}
}
