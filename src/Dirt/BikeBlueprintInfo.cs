namespace Vellatix.Dirt
{
    [DBText("Title")]
    [DBItemMetaClass]
    public class BikeBlueprintInfo : DBItem, IRewardableItem, IUnique
    {
        [NotNullField]
        [DBItemMetaField]
        public RewardItemType type;
        [NotNullField]
        public ItemColorInfo itemColorInfo;
        RewardItemType IRewardableItem.type
        {
            get { return type; }
        }
        ItemColorInfo IRewardableItem.itemColorInfo
        {
            get { return itemColorInfo; }
        }
        string IUnique.name
        {
            get { return name;  }
        }
    }
}
