/*
 * View for ranked seasons that exposes season timing, rewards and a flat list of ranks and
 * divisions. The RankedSeasons module is fetched on show, so every module-backed property needs
 * the view to have been shown first.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt.Views
{
	public class GUIViewSeasons : GUIView
	{
		RankedSeasons _module;

		List<DBItem> _seasonPoints;

		public bool hasReward
		{
			get
			{
				return _module.hasReward;
			}
		}

		public int currentSeasonIndex
		{
			get
			{
				// Zero-based season numbers are shown one-based, so season 0 displays as 1.
				return _module.currentSeason + 1;
			}
		}

		public float secondsToEnd
		{
			get
			{
				return _module.secondsToEnd;
			}
		}

		public bool seasonIsActive
		{
			get
			{
				return _module.seasonIsActive;
			}
		}

		public float secondsToNextSeason
		{
			get
			{
				return _module.secondsBeforeStart;
			}
		}

		public bool nextSeasonTimeout
		{
			get
			{
				// True once the time before the next season has run out.
				return secondsToNextSeason <= 0;
			}
		}

		public int rewardSeasonIndex
		{
			get
			{
				return _module.rewardSeasonIndex + 1;
			}
		}

		public List<DBItem> seasonPoints
		{
			get
			{
				// Built once and cached: each rank in sortedRanks order followed by its divisions,
				// e.g. ranks A with divisions a1 and a2 and B with b1 give A, a1, a2, B, b1.
				if(_seasonPoints == null)
				{
					_seasonPoints = new List<DBItem>();
					foreach(var rank in PlayerRankUtils.sortedRanks)
					{
						_seasonPoints.Add(rank);
						_seasonPoints.AddRange(rank.divisions);
					}
				}

				return _seasonPoints;
			}
		}

		protected override void OnShow()
		{
			// Looked up again on every show.
			_module = AppModules.GetInstance<RankedSeasons>();
		}

		#region Lua API
		public void ClaimReward()
		{
			_module.ClaimSeasonReward();
		}
		#endregion
	}
}
