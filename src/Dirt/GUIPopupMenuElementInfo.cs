/*
 * Describes a popup menu entry: the popup it opens and an enabled flag exposed through
 * IEnableable.
 */
namespace Vellatix.Dirt
{
    using UnityEngine;

    [Vellatix.NGUI.DBSprite]
    [DBText("Title")]
    public class GUIPopupMenuElementInfo : DBItem, IEnableable
    {
        [NotNullField]
        public GUIPopupInfo popupInfo;
        public bool enabled = true;

        bool IEnableable.enabled => enabled;
    }
}
