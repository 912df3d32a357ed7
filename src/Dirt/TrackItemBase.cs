/*
 * Base for track pieces that define start and end offsets in local space and a length; start and
 * end turn these offsets into world positions. In the editor it draws a blue sphere at start, a
 * red sphere at end and the line between them. It also draws one parallel line for each entry in
 * the parent Track's playerLines, shifted by that value along world x.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public abstract class TrackItemBase : MonoBehaviour
	{
		public abstract Vector3 deltaStart { get; }

		public abstract Vector3 deltaEnd { get; }

		public Vector3 start
		{
			get { return transform.TransformPoint(deltaStart); }
		}

		public Vector3 end
		{
			get { return transform.TransformPoint(deltaEnd); }
		}

		public abstract float length { get; }

		private void OnDrawGizmos()
		{
			Color c = Color.blue;
			c.a = 0.75f;
			Gizmos.color = c;

			Gizmos.DrawSphere(start, 0.9f);

			Gizmos.DrawLine(start, end);

			c = Color.red;
			c.a = 0.75f;
			Gizmos.color = c;

			Gizmos.DrawSphere(end, 1.1f);

			Gizmos.color = Color.white;

			var track = this.GetComponentInParent<Track>();

			if (track != null)
			{
				foreach (var line in track.playerLines)
				{
					var p1 = start;
					p1.x += line;
					var p2 = end;
					p2.x += line;

					Gizmos.DrawLine(p1, p2);
				}
			}
		}
	}
}
