/*
 * Reads the count and game resource of the bound currency reward on every access.
 */
namespace Vellatix.Dirt
{
	public class GUIItemViewCurrencyRewardData : GUIItemView
	{
		public int count
		{
			get
			{
				return GetItem<CurrencyRewardData>().count;
			}
		}

		public GameCounterInfo gameResourceInfo
		{
			get
			{
				return GetItem<CurrencyRewardData>().gameResource;
			}
		}
	}
}
