/*
 * Exposes the sorted bikes and all bike part types from the database for binding. The part types
 * are fetched into a new array on each read.
 */
namespace Vellatix.Dirt
{
    public class GUIViewBikes : GUIView
    {
        public BikeInfo[] bikes
        {
            get { return BikeInfoUtils.sortedBikes; }
        }

        public BikePartTypeInfo[] bikePartTypes
        {
            get { return DB.GetItems<BikePartTypeInfo>().ToArray(); }
        }
    }
}
