/*
 * Exposes the bound PlayerNitro perk's cooldown fraction, from 0 to 1, and whether nitro is ready,
 * to the nitro display.
 */
using UnityEngine;
using UnityEngine.UI;
using Vellatix;

namespace Vellatix.Dirt.Views
{
    public class GUIItemViewPlayerNitro : GUIItemView
    {
        public PlayerNitro playerNitro {
            get { return GetItem<PlayerNitro>(); }
        }

        public bool cooldownReady {
            get { return playerNitro.cooldownReady; }
        }

        public float cooldownProgress {
            get { return playerNitro.cooldownProgress; }
        }
    }
}
