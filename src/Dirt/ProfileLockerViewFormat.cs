/*
 * Formats a lock using the ProfileLockerInfo fetched in Awake: the title fills the Lock text with
 * the item title and count, or is empty without hasTitle; the icon loads by iconKey from the item
 * or the info.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public class ProfileLockerViewFormat : MonoBehaviour {
		public bool hasTitle;
		public bool hasIcon;
		public bool iconFromItem;
		public string iconKey = "Icon";

		public ProfileLockerInfo info { get; private set; }
	
		private void Awake() {
			info = this.GetDBItem<ProfileLockerInfo>();
		}

		public string GetTitle(ItemLockData lockData) {
			return hasTitle ? info.GetText("Lock", lockData.item.GetTitle(), lockData.count) : string.Empty;
		}

		public GUITextureInfo GetIcon(ItemLockData lockData) {
			return DBUtils.Load<GUITextureInfo>(iconFromItem ? lockData.item : info, iconKey);
		}
	}
}
