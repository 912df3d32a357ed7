/*
 * Settings for RefreshGameCurrency: the counter that gives the maximum free attempts, and the
 * usage and refresh cooldowns in seconds.
 */
using UnityEngine;
namespace Vellatix.Dirt
{
    [DBPrefab(typeof(RefreshGameCurrency))]
    public class RefreshGameCurrencyInfo : GameCurrencyInfo
    {
        [NotNullField]
        [DBItemMetaField]
        public GameCounterInfo maxCountInfo;

        [DBItemMetaField]
        public float usageCooldown;

        [DBItemMetaField]
        public float refreshCooldown;
    }
}
