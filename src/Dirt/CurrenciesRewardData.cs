/*
 * Serializable list of currency rewards, marked as required to be non-null.
 */
using System;

namespace Vellatix.Dirt
{
	[Serializable]
	public class CurrenciesRewardData
	{
		[NotNullField, DBItemMetaField] public CurrencyRewardData[] rewards;
	}
}
