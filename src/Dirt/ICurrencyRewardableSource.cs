/*
 * Uniquely named source listing the currency rewards it grants as an array.
 */
namespace Vellatix.Dirt
{
    public interface ICurrencyRewardableSource : IUnique
    {
        CurrencyRewardData[] rewardCurrencies { get; }
    }
}
