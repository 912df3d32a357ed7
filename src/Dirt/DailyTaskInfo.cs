/*
 * Describes a daily task in the item database: which game counter to watch, how high it must
 * reach, and what currencies it rewards.
 */
namespace Vellatix.Dirt
{
    [NGUI.DBSprite, DBText("Description")]
    public class DailyTaskInfo : DBItem, ICurrencyRewardableSource, IUnique
    {
        [NotNullField, DBItemMetaField]
        public GameCounterInfo counterInfo;

        [DBItemMetaField]
        public int targetCount;

        [NotNullField, DBItemMetaField]
        public CurrencyRewardData[] rewardCurrencies;

        #region ICurrencyRewardableSource

        CurrencyRewardData[] ICurrencyRewardableSource.rewardCurrencies
        {
            get { return rewardCurrencies; }
        }

        #endregion
        #region IUnique

        /// <summary>
        /// Gives the unique-name interface the database item's own name.
        /// </summary>
        string IUnique.name
        {
            get { return base.name; }
        }

        #endregion
    }
}
