/*
 * Upgrade frame view that forwards every bike, style, part and purchase action to the
 * BikeCustomizationPositions singleton and exposes its current state for binding. The singleton is
 * captured both on show and on parameters, because either can come first. A view that is showed
 * refreshes when the bike changes.
 */
namespace Vellatix.Dirt
{
    public class GUIViewBikeUpgrade : GUIViewFrame
    {
        #region GUIViewFrame
        protected override void OnShow()
        {
            _customization = BikeCustomizationPositions.instance;
        }
        #endregion

		#region GUIView
		/// <summary>
		/// Captures the singleton here because the properties and UpgradePart need it before OnShow
		/// may have run. args[0] must exist and be a BikePartTypeInfo or null. A null argument
		/// skips selecting a part.
		/// </summary>
		public override void OnParams(object[] args)
		{
            _customization = BikeCustomizationPositions.instance;

			var part = (BikePartTypeInfo)args[0];
			if (part != null)
			{
				UpgradePart(part);
			}
		}
		#endregion

		#region MonoBehaviour
		/// <summary>
		/// Registered while enabled, but OnBikeChanged only refreshes while the view is showed.
		/// </summary>
		void OnEnable()
        {
            BikeCustomizationPositions.bikeChanged += OnBikeChanged;
        }
        void OnDisable()
        {
            BikeCustomizationPositions.bikeChanged -= OnBikeChanged;
        }
        #endregion

        public BikeData currentBikeData
        {
            get { return _customization.bikeData; }
        }

        /// <summary>
        /// The setter routes through SetBike, so assigning it changes the customization's bike.
        /// </summary>
        public BikeInfo currentBikeInfo
        {
            get { return currentBikeData.info; }
            set { SetBike(value); }
        }

        /// <summary>
        /// The setter routes through SetStyle.
        /// </summary>
        public BikeStyleInfo currentBikeStyleInfo
        {
            get { return currentBikeData.styleInfo; }
            set { SetStyle(value); }
        }

        public BikePartTypeInfo updradePartType
        {
            get { return _customization.upgradeType; }
        }

        /// <summary>
        /// False when no part type is selected for upgrade, for example after CancelUpgrade resets
        /// it.
        /// </summary>
        public bool hasUpgradePartType
        {
            get { return updradePartType != null; }
        }

        public bool upgradeInProgress
        {
            get { return _customization.upgradeInProgress; }
        }

        private BikeCustomizationPositions _customization;

        #region BikeCustomizationPositions
        void OnBikeChanged()
        {
            if (showed)
            {
                OnBehaviourUpdated();
            }
        }
        #endregion

        public void G_BuyPart()
        {
            _customization.BuyCurrentPart();
        }

        public void G_BuyBike()
        {
            _customization.BuyCurrentBike();
        }

        public void G_BuyUpgrade()
        {
            _customization.BuyCurrentUpgrade();
        }

        public void G_BuyStyle()
        {
            _customization.BuyCurrentStyle();
        }

        public void UpgradePart(BikePartTypeInfo item)
        {
            _customization.SetPartType(item);
        }

        public void CancelUpgrade()
        {
            _customization.ResetUpgradeType();
        }

        public void SetBike(BikeInfo item)
        {
            _customization.SetBike(item);
        }

        public void SetStyle(BikeStyleInfo item)
        {
            _customization.SetBikeStyle(item);
        }

        public void ResetStyle()
        {
            _customization.ResetBikeStyle();
        }
    }
}
