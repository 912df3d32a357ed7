/*
 * Database records for rewards tied to a finishing place. Each place lists one or more game cases,
 * each paired with a float probability.
 */
using System;
using Vellatix.Json;
using Vellatix.Server;

namespace Vellatix.Dirt
{
    [Serializable]
    public class RacePlaceRewardData
    {
        [DBItemMetaField]
        public float probability;

        [NotNullField]
        [DBItemMetaField]
        public GameCaseInfo gameCaseInfo;
    }
    public class RacePlaceRewardInfo : DBItem
    {
        [DBItemMetaField]
        public int place;

        [NotNullField]
        [NotEmptyFiled]
        [DBItemMetaField]
        public RacePlaceRewardData[] placeRewards;
    }
}
