/*
 * Exposes the bound PlayerDurability perk's remaining fraction, from 0 to 1, to the durability
 * display.
 */
using UnityEngine;
using UnityEngine.UI;
using Vellatix;

namespace Vellatix.Dirt.Views
{
    public class GUIItemViewPlayerDurability : GUIItemView
    {
        public PlayerDurability playerDurability {
            get { return GetItem<PlayerDurability>(); }
        }

        public float durabilityProgress {
            get { return playerDurability.durabilityProgress; }
        }
    }
}
