/*
 * Opens the details popup for bundle containers whose current bundle the player has not yet viewed
 * and can still buy, up to maxShow popups, one at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.Dirt.Actions
{
    public class AppActionShowNewBundles : AppActionCoroutine
    {
        public int maxShow = 1;

        /// <summary>
        /// Not reset inside C_Action, so maxShow caps the popups shown over this instance's whole
        /// life, not per run.
        /// </summary>
        int _currentShow = 0;

        protected override IEnumerator C_Action()
        {
            var module = AppModules.GetInstance<GamePurchases>();

            foreach (var container in DB.GetItems<BundleContainerInfo>())
            {
                var bundles = container.bundles;

                if (LinqReplacement.All(bundles, LocakableUtils.IsLocked))
                    continue;

                var entry = module.GetBundleContainerEntry(container);

                if (_currentShow < maxShow && entry.changed && entry.canBuy)
                {
                    entry.MarkAsViewed();

                    _currentShow++;

                    var popupInfo = entry.currentBundle.detailsPopup;

                    yield return GUIPopups.instance.Show(popupInfo, ShowOptions.None, entry.currentBundle);

                    // Waits frame by frame until the popup is closed, so the next popup never
                    // opens on top of it.
                    while (GUIGame.IsPopupShowed(popupInfo))
                        yield return 0;
                }
            }
        }
    }
}
