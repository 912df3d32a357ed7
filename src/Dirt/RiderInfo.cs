using Vellatix;

namespace Vellatix.Dirt {

  /// <summary>
  /// The Rider component is registered under two keys, "Rider" and "Customization".
  /// </summary>
  [DBComponent("Rider", typeof(Rider))]
  [DBComponent("Ragdoll", typeof(RiderRagdoll))]
  [DBComponent("Customization", typeof(Rider))]
  public class RiderInfo : DBItem {
    /// <summary>
    /// Level of detail of the materials of the rider's models.
    /// </summary>
    [DBItemMetaField] public int bikePartLod;
  }
}
