/*
 * Shows or hides a form by passing Show or Hide to its views through the inherited
 * SendMessageToViews helper.
 */
namespace Vellatix
{
    using UnityEngine;
    using Vellatix.MSG;

    public class GUICustomForm : GUIGroupViews
    {
        // methods ==========================================
        public void Show()
        {
            SendMessageToViews(v => v.Show());
        }

        public void Hide()
        {
            SendMessageToViews(v => v.Hide());
        }
    }
}
