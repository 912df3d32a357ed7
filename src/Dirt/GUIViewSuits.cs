/*
 * Exposes the sorted suits as a new array on each read.
 */
namespace Vellatix.Dirt
{
    public class GUIViewSuits : GUIView
    {
        public RiderSuitInfo[] suits
        {
            get { return RiderSuitInfoUtils.sortedSuits.ToArray(); }
        }
    }
}
