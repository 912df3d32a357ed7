/*
 * Exposes the scene list as a new read-only wrapper on each access, so callers cannot change the
 * list through this property.
 */
namespace Vellatix.Dirt
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public class GUIViewRideScenes : GUIView
    {
        public ReadOnlyCollection<RideSceneInfo> rideScenes => RideSceneInfoUtils.scenes.AsReadOnly();
    }
}
