/*
 * Exposes the bound PerkData item's info and value to GUI bindings, with each getter reading
 * through the item.
 */
using UnityEngine;
using Vellatix.Json;
using Vellatix.Applet;
using Vellatix.Server;
using Vellatix;


namespace Vellatix.Dirt.Views
{
    public class GUIItemViewPerkData : GUIItemView
    {
        public PerkData perkData
        {
            get { return GetItem<PerkData>(); }
        }

        public PerkInfo perkInfo
        {
            get { return perkData.perkInfo; }
        }

        public float perkValue
        {
            get { return perkData.value; }
        }

        public bool positive
        {
            // Zero counts as positive.
            get { return perkValue >= 0f; }
        }
    }
}
