/*
 * Looks up upgrade data for the shown part by id in a shared cache on every access and calls
 * OnBehaviourUpdated when the cache reports changed data; hasUpgradeData is false when no entry
 * exists for the part.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
    public class GUIItemViewBikePartDataUpgrade : GUIItemView
    {
        public BikePartData partData { get { return GetItem<BikePartData>(); }}
        public BikePartUpgradeData upgradeData { get { return AppModules.GetInstance<BikePartUpgradeDataCache>().GetData(partData.id); }}

        public bool hasUpgradeData { get { return upgradeData != null; }}

        #region Unity cycle
        void OnEnable()
        {
            BikePartUpgradeDataCache.dataChanged += OnBehaviourUpdated;
        }

        void OnDisable()
        {
            BikePartUpgradeDataCache.dataChanged -= OnBehaviourUpdated;
        }
        #endregion
    }
}
