/*
 * Goes through every bundle container in the database, skips those whose bundles are all locked,
 * and for the rest asks GamePurchases to refresh the container when its entry reports canRefresh,
 * waiting for each refresh before moving to the next container.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.Dirt.Actions
{
    public class AppActionCheckBundles : AppActionCoroutine
    {
        protected override IEnumerator C_Action()
        {
            var module = AppModules.GetInstance<GamePurchases>();

            foreach (var container in DB.GetItems<BundleContainerInfo>())
            {
                var bundles = container.bundles;

                if (LinqReplacement.All(bundles, LocakableUtils.IsLocked))
                    continue;

                var entry = module.GetBundleContainerEntry(container);

                if (entry.canRefresh)
                {
                    yield return module.RefreshBundleContainer(container);
                }
            }
        }
    }
}
