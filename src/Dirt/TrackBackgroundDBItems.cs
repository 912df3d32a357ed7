/*
 * Builds the background item list from the scene objects of type TrackBackground, loading a
 * TrackItemCustom prefab for each one through DBUtils.
 */
using System.Linq;

namespace Vellatix.Dirt
{
    public class TrackBackgroundDBItems : TrackBackground
    {
        public override ITrackItem[] GetBackgroundItems()
        {
            return TrackUtils
                .GetSceneObjects(TrackObjectType.TrackBackground)
                .Select(DBUtils.LoadPrefab<TrackItemCustom>)
                .ToArray();
        }
    }
}
