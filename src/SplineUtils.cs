using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// A point of a curve's polyline: x is the curve's time, y its value.
	/// </summary>
	public class SplinePoint
	{
		public Vector2 pos;
	}

	/// <summary>
	/// Curves turned into polylines.
	/// </summary>
	public static class SplineUtils
	{
		private const int StepsPerDistance = 10;

		/// <summary>
		/// Points along the curve from its first to its last key: a point is kept where the
		/// direction has turned by maxAngle degrees or the distance reached maxDist since the last.
		/// </summary>
		public static IEnumerable<SplinePoint> GetSpline(this AnimationCurve curve, float maxAngle, float maxDist)
		{
			if (curve.length == 0)
			{
				yield break;
			}
			float start = curve[0].time;
			float end = curve[curve.length - 1].time;
			float step = maxDist / StepsPerDistance;
			Vector2 last = new Vector2(start, curve.Evaluate(start));
			Vector2 direction = Vector2.zero;
			yield return new SplinePoint { pos = last };
			for (float t = start + step; t < end; t += step)
			{
				Vector2 p = new Vector2(t, curve.Evaluate(t));
				Vector2 d = p - last;
				if (direction == Vector2.zero)
				{
					direction = d;
				}
				if (d.magnitude >= maxDist || Angle(direction, d) >= maxAngle)
				{
					yield return new SplinePoint { pos = p };
					last = p;
					direction = Vector2.zero;
				}
			}
			yield return new SplinePoint { pos = new Vector2(end, curve.Evaluate(end)) };
		}

		private static float Angle(Vector2 a, Vector2 b)
		{
			return (float)Math.Abs(Math.Atan2(a.x * b.y - a.y * b.x, a.x * b.x + a.y * b.y) * 180.0 / Math.PI);
		}
	}
}
