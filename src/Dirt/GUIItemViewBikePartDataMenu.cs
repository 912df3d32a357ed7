/*
 * Drives a part entry in the bike menu and keeps two bikes apart: the profile's current bike,
 * which holds the equipped parts, and the menu bike, which only previews a choice. Select and
 * Unselect change only the preview and rebuild it. Equip writes to the current bike, refreshes the
 * profile, resets and rebuilds the preview, and then saves. Modules are fetched both when the view
 * is enabled and when it is shown, and every getter needs them.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
    public class GUIItemViewBikePartDataMenu : GUIItemView
    {
        private ProfileBike _profileBike;
        private BikeMenu _bikeMenu;

        #region Getters
        public BikePartData partData {get { return GetItem<BikePartData>(); }}
        public BikePartType partType {get { return partData.partInfo.partType; }}
        public bool isCurrent { get { return currentBikePartData == partData; }}
        public bool isCurrentInMenu { get { return menuBikePartData == partData; }}
        public bool isNew { get { return _profileBike.IsNew(partData); }}
        /// <summary>
        /// Compares against the part equipped in the same slot, not the one being previewed.
        /// </summary>
        public bool isBetterThenCurrent { get { return BikeUtils.IsBetterPart(partData, currentBikePartData); }}

        public BikeData currentBikeData { get { return _profileBike.currentBikeData; } }
        public BikeData menuBikeData { get { return _bikeMenu.bikeData; } }
        public BikePartData currentBikePartData { get { return currentBikeData.GetPart(partType); } }
        public BikePartData menuBikePartData { get { return menuBikeData.GetPart(partType); } }

        /// <summary>
        /// True only if the profile owns at least one other part of the same type.
        /// </summary>
        public bool canRecycle { get { return _profileBike.bikeParts.Any(p => p != partData && p.partInfo.partType == partType); }}
        #endregion

        #region Unity cycle
        void OnEnable()
        {
            FindModules();
            BikeMenu.bikeChanged += OnBehaviourUpdated;
            BikePartData.updated += OnPartUpdated;
        }

        void OnDisable()
        {
            BikeMenu.bikeChanged -= OnBehaviourUpdated;
            BikePartData.updated -= OnPartUpdated;
        }

        void OnPartUpdated(BikePartData data)
        {
            // The equipped part matters too, because isCurrent and isBetterThenCurrent compare
            // against it.
            if(partData == data || currentBikePartData == data)
            {
                OnBehaviourUpdated();
            }
        }
        #endregion

        #region Methods
        public void Select()
        {
            menuBikeData.SetPart(partData);
            _bikeMenu.RecreateCurrentBike();
        }

        public void Unselect()
        {
            menuBikeData.SetPart(currentBikePartData);
            _bikeMenu.RecreateCurrentBike();
        }

        public void Equip()
        {
            currentBikeData.SetPart(partData);

            // The profile is updated before the menu bike is reset and rebuilt, and saving comes
            // last.
            _profileBike.UpdateCurrentBikeData();

            _bikeMenu.ResetBikeData();
            _bikeMenu.RecreateCurrentBike();

            _profileBike.SaveCurrentBike();
        }

        public void Unequip()
        {
            currentBikeData.SetPart(currentBikePartData);
            _profileBike.UpdateCurrentBikeData();
        }

        public void Upgrade()
        {
            _profileBike.UpgradePart(partData);
        }

        public void Recycle()
        {
            // Restoring the preview first keeps the menu from still showing the part that is being
            // disassembled.
            Unselect();
            _profileBike.DisassemblePart(partData);
        }

        public void MarkAsViewed()
        {
            _profileBike.MarkAsViewed(partData);
        }
        #endregion

        #region GUI
        protected override void OnShow()
        {
            // Fetches the modules again, so they are set even when the view is shown without a
            // fresh OnEnable.
            FindModules();
        }
        #endregion

        #region Internal methods
        void FindModules()
        {
            _profileBike = AppModules.GetInstance<ProfileBike>();
            _bikeMenu = BikeMenu.instance;
        }
        #endregion
    }
}
