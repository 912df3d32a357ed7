/*
 * Depth exposes the bound ride player's progress as startDepth minus its wayIndex: startDepth 10
 * and wayIndex 3 give 7.
 */
namespace Vellatix.Dirt
{
    public class GUIItemViewRidePlayerDepth : GUIItemView
    {
        public int startDepth;

        public IRidePlayer player
        {
            get { return GetItem<IRidePlayer>(); }
        }

        public int depth
        {
            get { return startDepth - player.stateData.wayIndex; }
        }
    }
}
