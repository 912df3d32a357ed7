/*
 * Each frame, even in the editor, copies the color field onto the widget's color.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    [ExecuteInEditMode]
    public class AnimationColorHelper : MonoBehaviour
    {
        public Color color;
        public UIWidget widget;

        void Update()
        {
            widget.color = color;
        }
    }
}
