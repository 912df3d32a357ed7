/*
 * Rider customization frame that forwards suit, style, equip and purchase actions to the
 * RiderCustomizationPositions singleton captured on show. It exposes the current rider data for
 * binding. The view refreshes on the singleton's riderChanged event and after its own selections.
 */
namespace Vellatix.Dirt
{
    public class GUIViewRiderCustomization : GUIViewFrame
    {
        RiderCustomizationPositions _customization;

        public RiderData currentRiderData
        {
            get { return _customization.riderData; }
        }

        public RiderInfo currentRiderInfo
        {
            get { return currentRiderData.riderInfo; }
        }

        /// <summary>
        /// Assigning this goes through G_SelectSuit, which also refreshes the view.
        /// </summary>
        public RiderSuitInfo currentSuitInfo
        {
            get { return currentRiderData.info; }
            set { G_SelectSuit(value); }
        }

        /// <summary>
        /// Assigning this goes through G_SelectStyle, which also refreshes the view.
        /// </summary>
        public RiderSuitStyleInfo currentStyleInfo
        {
            get { return currentRiderData.styleInfo; }
            set { G_SelectStyle(value); }
        }

        #region GUIViewFrame
        protected override void OnShow()
        {
            _customization = RiderCustomizationPositions.instance;
        }
        #endregion

        #region MonoBehaviour
        /// <summary>
        /// The event is bound straight to OnBehaviourUpdated, so every rider change refreshes this
        /// view.
        /// </summary>
        void OnEnable()
        {
            RiderCustomizationPositions.riderChanged += OnBehaviourUpdated;
        }
        void OnDisable()
        {
            RiderCustomizationPositions.riderChanged -= OnBehaviourUpdated;
        }
        #endregion

        public void G_SelectSuit(RiderSuitInfo item)
        {
            _customization.SetSuit(item);
            OnBehaviourUpdated();
        }

        public void G_SelectStyle(RiderSuitStyleInfo item)
        {
            _customization.SetStyle(item);
            OnBehaviourUpdated();
        }

        /// <summary>
        /// Unlike the select methods, this method and the purchase and reset methods below do not
        /// refresh the view themselves.
        /// </summary>
        public void G_Equip()
        {
            _customization.EquipSuit();
        }

        public void G_BuySuit()
        {
            _customization.BuySuit();
        }

        public void G_BuyStyle()
        {
            _customization.BuyStyle();
        }

        public void ResetStyle()
        {
            _customization.ResetStyle();
        }

        public void G_BuyUpgrade()
        {
            _customization.BuyUpgrade();
        }
    }
}
