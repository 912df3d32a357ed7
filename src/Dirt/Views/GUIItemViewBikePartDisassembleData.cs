/*
 * Passes the shown disassembly data's reward flag, reward and reward description straight through
 * for binding.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt.Views
{
    public class GUIItemViewBikePartDisassembleData : GUIItemView
    {
        public BikePartDisassembleData data { get { return GetItem<BikePartDisassembleData>(); }}

        public bool hasReward { get { return data.hasReward; }}
        public RewardData rewardData { get { return data.rewardData; }}
        public RewardDescription rewardDescription { get { return data.rewardDescription; }}
    }
}
