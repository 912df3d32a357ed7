/*
 * Fills a format with the bike title, the one-based stage number and the one-based local level
 * number; index 0 prints 1.
 */
namespace Vellatix.Dirt.Text
{
    public class BikePointLevelLocalizationModule : DBItemKeyLocalizationModule<BikePointLevelInfo>
    {
        protected override string GetItemText(BikePointLevelInfo item, string format)
        {
            return string.Format(format, item.slotInfo.bike.GetTitle(), item.stageInfo.index + 1, item.localIndex + 1);
        }
    }
}
