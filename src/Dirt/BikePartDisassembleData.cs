/*
 * This server item describes what disassembling a bike part yields. Reload reads the hasReward
 * flag and the reward object, then builds a display description from the decoded reward. The cache
 * fills bikePartData, not this method.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class BikePartDisassembleData : ServerItem
    {
        #region Public members

        public BikePartData bikePartData;

        public bool hasReward;

        public RewardData rewardData;

        public RewardDescription rewardDescription;

        #endregion

        #region IJsonPackage
				
		public override void Reload(IDictionary<string, object> jsonObject)
		{
            hasReward = jsonObject.GetBool("hasReward", false);
            rewardData = Rewards.DecodeRewardData(jsonObject.GetChild<IDictionary<string, object>>("reward", null));
            rewardDescription = Rewards.CreateDescription(rewardData);
		}

		#endregion
    }
}
