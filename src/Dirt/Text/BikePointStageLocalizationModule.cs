/*
 * Fills a format with the slot's bike title and the stage's one-based number, so index 2 prints 3.
 */
namespace Vellatix.Dirt.Text
{
    public class BikePointStageLocalizationModule : DBItemKeyLocalizationModule<BikePointStageInfo>
    {
        protected override string GetItemText(BikePointStageInfo item, string format)
        {
            return string.Format(format, item.slotInfo.bike.GetTitle(), item.index + 1);
        }
    }
}
