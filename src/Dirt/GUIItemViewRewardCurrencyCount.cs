/*
 * Shows how much of one serialized score currency a rewardable source grants, filtering the
 * source's reward currencies by that score info. count adds up every matching entry, so entries of
 * 5 and 3 give 8, while rewardData returns only the first match, or null if none. ShowFX asks the
 * FX manager for a currency effect at this transform.
 */
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewRewardCurrencyCount : GUIDBItemView
	{
		[SerializeField]
		private ScoreCounterInfo _scoreInfo;

		public ICurrencyRewardableSource rewardable
		{
			get
			{
				return GetItem<ICurrencyRewardableSource>();
			}
		}

		public ScoreCounterInfo scoreInfo
		{
			get
			{
				return _scoreInfo;
			}
		}

		public CurrencyRewardData rewardData
		{
			get
			{
				return rewardable.rewardCurrencies.FirstOrDefault((CurrencyRewardData r) => r.gameResource == scoreInfo);
			}
		}

		public int count
		{
			get
			{
				return (from r in rewardable.rewardCurrencies
				where r.gameResource == scoreInfo
				select r).Sum((CurrencyRewardData r) => r.count);
			}
		}

		public bool hasCurrency
		{
			get
			{
				return rewardable.rewardCurrencies.Any((CurrencyRewardData r) => r.gameResource == scoreInfo);
			}
		}

		public void ShowFX()
		{
			AppModules.GetInstance<Vellatix.Dirt.FX.FXManager>().CreateCurrencyEffect(scoreInfo, base.transform);
		}
	}
}
