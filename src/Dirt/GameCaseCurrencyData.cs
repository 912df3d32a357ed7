/*
 * A case reward that grants a game currency, which must be set.
 */
using System;

namespace Vellatix.Dirt {
	[Serializable]
	public class GameCaseCurrencyData : GameCaseRewardData {
		[DBItemMetaField, NotNullField] public GameCurrencyInfo currency;
	}
}
