/*
 * Compares the local player's rating at the start and finish of the ride and shows at most one
 * popup. A rank change takes priority. Division start ratings are compared only when the rank
 * index did not change. The action does not finish until the chosen popup has closed, and it shows
 * nothing if neither rank nor division changed.
 */
using System.Collections;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Dirt.Actions;

namespace Vellatix.Dirt.Actions
{
    public class RideActionCheckRank : AppActionCoroutine
    {
        public GUIPopupInfo earnRankPopupInfo;
        public GUIPopupInfo loseRankPopupInfo;
        public GUIPopupInfo earnDivisionPopupInfo;
        public GUIPopupInfo loseDivisionPopupInfo;

        protected override IEnumerator C_Action()
        {
            var module = Ride.instance.GetComponentInChildren<RideGlobalRankedLevelModule>();
            var startRank = PlayerRankUtils.GetRank(module.myRatingAtStart);
            var finishRank = PlayerRankUtils.GetRank(module.myRatingAtFinish);
            var startDivision = PlayerRankUtils.GetDivision(module.myRatingAtStart);
            var finishDivision = PlayerRankUtils.GetDivision(module.myRatingAtFinish);
            // Example: if the rank index goes from 2 to 3, the earn-rank popup is shown and both
            // division checks are skipped, even if the division also changed.
            if (startRank.index < finishRank.index)
            {
                yield return StartCoroutine(C_WaitPopup(earnRankPopupInfo));
            }
            else if (startRank.index > finishRank.index)
            {
                yield return StartCoroutine(C_WaitPopup(loseRankPopupInfo));
            }
            else if (startDivision.startRating < finishDivision.startRating)
            {
                yield return StartCoroutine(C_WaitPopup(earnDivisionPopupInfo));
            }
            else if (startDivision.startRating > finishDivision.startRating)
            {
                yield return StartCoroutine(C_WaitPopup(loseDivisionPopupInfo));
            }
        }

        /// <summary>
        /// Yields on the Show call, then polls once per frame until GUIGame reports that the popup
        /// is no longer shown.
        /// </summary>
        private IEnumerator C_WaitPopup(GUIPopupInfo popupInfo)
        {
            yield return GUIPopups.instance.Show(popupInfo);
            while (GUIGame.IsPopupShowed(popupInfo))
            {
                yield return 0;
            }
        }
    }
}
