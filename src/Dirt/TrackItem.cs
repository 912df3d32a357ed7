/*
 * Track piece whose profile is an AnimationCurve, where time is distance along local z and value
 * is height. The end offset and length come from the last keyframe, and the start offset is zero.
 * The gizmo draws the sampled spline in world space.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class TrackItem : TrackItemBase
    {
        public AnimationCurve relief;
        public TrackItemSettings settings;

        public override Vector3 deltaEnd
        {
            get
            {
                // Example: a last key at time 40 with value 3 gives deltaEnd (0,3,40), and length
                // is 40.
                var lastKeyframe = relief[relief.length - 1];
                return new Vector3(0, lastKeyframe.value, lastKeyframe.time);
            }
        }

        public override Vector3 deltaStart
        {
            get { return Vector3.zero; }
        }

        public override float length
        {
            get { return relief[relief.length - 1].time; }
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.blue;

            SplinePoint p0 = null;
            foreach (var p1 in GetSpline(5f, 5f))
            {
                if (p0 != null)
                {
                    // Spline x maps to local z and spline y to height, matching how the relief
                    // curve is read.
                    Gizmos.DrawLine(transform.TransformPoint(new Vector3(0f, p0.pos.y, p0.pos.x)),
                                    transform.TransformPoint(new Vector3(0f, p1.pos.y, p1.pos.x)));
                }
                p0 = p1;
            }
        }

        public IEnumerable<SplinePoint> GetSpline(float maxAngle, float maxDist)
        {
            return relief.GetSpline(maxAngle, maxDist);
        }
    }
}
