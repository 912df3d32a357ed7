/*
 * A SizeReceiver that sets a GUIListGrid's cell width or height and then has the list reposition
 * its elements. Initialize uses a GUIListGrid on the same GameObject when list is unassigned.
 */
using UnityEngine;

namespace Vellatix {
    [AddComponentMenu ("Size receiver/List cell size")]
    [ExecuteInEditMode]
    public class SizeRecieverListCellSize : SizeReceiver {
        public GUIListGrid list;

        protected override float GetWidth () {
            return list.cellWidth;
        }

        protected override void SetWidth (float width) {
            list.cellWidth = width;
            list.UpdateElementsPosition();
        }

        protected override float GetHeigth () {
            return list.cellHeight;
        }

        protected override void SetHeight (float height) {
            list.cellHeight = height;
            list.UpdateElementsPosition();
        }

        protected override bool Initialize () {
            // ?? tests plain C# null and bypasses Unity's destroyed-object check.
            list = list ?? GetComponent<GUIListGrid> ();

            return list != null;
        }
    }
}
