/*
 * Looks up disassembly data for the shown part by id in a shared cache and repeats the lookup on
 * every access. Calls OnBehaviourUpdated whenever the cache reports changed data, and
 * hasDisassembleData is false when the cache has no entry for the part.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
    public class GUIItemViewBikePartDataDisassemble : GUIItemView
    {
        public BikePartData partData { get { return GetItem<BikePartData>(); }}
        public BikePartDisassembleData disassembleData { get { return AppModules.GetInstance<BikePartDisassembleDataCache>().GetData(partData.id); }}

        public bool hasDisassembleData { get { return disassembleData != null; }}

        #region Unity cycle
        void OnEnable()
        {
            BikePartDisassembleDataCache.dataChanged += OnBehaviourUpdated;
        }

        void OnDisable()
        {
            BikePartDisassembleDataCache.dataChanged -= OnBehaviourUpdated;
        }
        #endregion
    }
}
