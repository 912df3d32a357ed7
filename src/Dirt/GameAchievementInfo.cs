/*
 * DB data for one achievement: target value, currency rewards, linked counter, group, level and
 * lock conditions. Explicit interface members expose these fields.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public partial class GameAchievementInfo : DBItem, ILockable, ICompletable, ICurrencyRewardableSource, IUnique
	{
		[DBItemMetaField] public int maxValue;
		[DBItemMetaField] public CurrencyRewardData[] rewards;
		[Header("Auto"), DBItemMetaField] public GameCounterInfo counter;
		[Header("Auto"), DBItemMetaField] public GameAchievementGroupInfo parentGroup;		
		[Header("Auto"), DBItemMetaField] public int level;		
		[Header("Auto"), DBItemMetaField, NotNullField] public ItemLockData[] lockItems;		

		#region ILockable implementation
		ItemLockData[] ILockable.lockItems
		{
			get { return lockItems; }
		}
		#endregion

		#region ICurrencyRewardableSource implementation
		CurrencyRewardData[] ICurrencyRewardableSource.rewardCurrencies
		{
			get { return rewards; }
		}
		#endregion

		#region IUnique implementation

		/// <summary>
		/// The explicit implementation makes IUnique.name return the object's base name.
		/// </summary>
		string IUnique.name
		{
			get { return base.name; }
		}
		#endregion
	}
}
