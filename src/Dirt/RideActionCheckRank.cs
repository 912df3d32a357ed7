/*
 * At ride end, compares the rank indices from RideGlobalRankedLevelModule's start and finish
 * ratings to choose a rank-up or rank-down popup.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	/// <summary>
	/// Проверяет ранг игрока в конце заезда
	/// и показывает окно для смены ранга,
	/// если необходимо
	/// </summary>
	public class RideActionCheckRank : AppAction {
		public GUIPopupInfo earnRankPopupInfo;
		public GUIPopupInfo loseRankPopupInfo;
		
		public override bool executed {
			get {
				// Counts as done once either rank popup has been shown.
				return earnRankPopupInfo.IsPopupShowed()
					|| loseRankPopupInfo.IsPopupShowed();
			}
		}
			
		protected override void OnStartAction() {
			var rankedLevelModule = Ride.instance.GetComponentInChildren<RideGlobalRankedLevelModule>();
			var oldRank = rankedLevelModule.myRatingAtStart.GetRank();
			var newRank = rankedLevelModule.myRatingAtFinish.GetRank();

			// A higher finishing index means a rank was earned, e.g. index 2 at start and 3 at
			// finish shows earnRankPopupInfo; the level info is passed to the popup.
			if(oldRank.index < newRank.index) GUIPopups.instance.Show(earnRankPopupInfo, ShowOptions.Force, rankedLevelModule.levelEntry.info);
			else if(oldRank.index > newRank.index) GUIPopups.instance.Show(loseRankPopupInfo, ShowOptions.Force, rankedLevelModule.levelEntry.info);
		}
	}
}
