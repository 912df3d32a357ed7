/*
 * View wrapper for one blueprint requirement that compares the needed count with the count owned
 * in ProfileBikeBlueprints; hasEnough is true when the owned count is at least the needed count.
 */
namespace Vellatix.Dirt.Views {
	public class GUIItemViewReceiptBlueprintData : GUIItemView {
		public ReceiptBlueprintData data { get { return GetItem<ReceiptBlueprintData>(); } }
		public BikeBlueprintInfo blueprintInfo { get { return data.blueprintInfo; } }
		public int count { get { return data.count; } }
		public int profileCount { get { return AppModules.GetInstance<ProfileBikeBlueprints>().GetEntry(blueprintInfo).count; } }
		public bool hasEnough { get { return profileCount >= count; } }
	}
}
