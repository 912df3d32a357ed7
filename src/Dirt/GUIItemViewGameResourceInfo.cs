/*
 * Opens the purchase popup for the currency this view shows.
 */
namespace Vellatix.Dirt
{
    public class GUIItemViewGameResourceInfo : GUIItemViewGameCounterInfo
    {
        public void ShowPurchases()
        {
            GUIGame.ShowPurchases(this.GetItem<GameCurrencyInfo>());
        }
    }
}
