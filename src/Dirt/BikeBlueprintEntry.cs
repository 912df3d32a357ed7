/*
 * Tracks how many of one bike blueprint the player owns, reloaded from profile data with 0 as the
 * default.
 */
namespace Vellatix.Dirt {
	public class BikeBlueprintEntry : DBItemEntry<BikeBlueprintInfo> {
		public int count;

		public BikeBlueprintEntry(BikeBlueprintInfo info) : base(info) {
		}
		
		public void Reload(ServerProfileData data) {
			count = data.GetInt32(GetItemKey("count"), 0);
		}
	}
}
