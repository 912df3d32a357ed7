/*
 * Turns Pivot2D flags into a normalized offset: x is 0 for left, 0.5 for center and 1 for right; y
 * is 0 for bottom, 0.5 for middle and 1 for top.
 */
using UnityEngine;

namespace Vellatix
{
    public static class Pivot2DUtils
    {
        public static Vector2 GetPivotOffset(this Pivot2D type)
        {
            var offset = Vector2.zero;
            // Right is tested before Left, so a value carrying both flags resolves to 1; Top
            // likewise wins over Bottom.
            if (type.IsFlag(Pivot2D.Right))
            {
                offset.x = 1;
            }
            else if (type.IsFlag(Pivot2D.Left))
            {
                offset.x = 0;
            }
            else
            {
                offset.x = 0.5f;
            }
            if (type.IsFlag(Pivot2D.Top))
            {
                offset.y = 1;
            }
            else if (type.IsFlag(Pivot2D.Bottom))
            {
                offset.y = 0;
            }
            else
            {
                offset.y = 0.5f;
            }
            return offset;
        }
    }
}
