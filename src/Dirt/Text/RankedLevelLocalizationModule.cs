/*
 * Formats a key's text for a ranked level, with the scene title as {0}.
 */
namespace Vellatix.Dirt.Text {
	public class RankedLevelLocalizationModule : DBItemKeyLocalizationModule<RankedLevelInfo> {
		protected override string GetItemText(RankedLevelInfo item, string format) {
			return string.Format(format, item.sceneInfo.GetTitle());
		}
	}
}
