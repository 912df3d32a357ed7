/*
 * Summarises the profile's parts of one part type: how many there are, which one is equipped, how
 * many are new and whether any beats the equipped one. The profile module is fetched in OnShow, so
 * the getters need OnShow to have run first. The view calls OnBehaviourUpdated whenever the
 * profile's parts change.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Vellatix;

namespace Vellatix.Dirt
{
    public class GUIItemViewBikePartType : GUIItemView
    {
        private ProfileBike _module;

        public BikePartType info { get { return GetItem<BikePartType>(); }}

        #region Getters
        /// <summary>
        /// Builds a new array on every access.
        /// </summary>
        public BikePartData[] profileParts { get { return GetParts().ToArray(); }}
        public int profilePartCount { get { return _module.bikeParts.Count(p => p.partInfo.partType == info); }}
        public BikePartData currentBikePart { get { return _module.currentBikeData.GetPart(info); }}

        public int newCount { get { return GetParts().Count(_module.IsNew); }}
        public bool hasNew { get { return GetParts().Any(_module.IsNew); }}
        /// <summary>
        /// The equipped part is included in the check and is compared against itself.
        /// </summary>
        public bool hasBetterThenCurrent { get { return profileParts.Any(p => BikeUtils.IsBetterPart(p, currentBikePart)); }}
        #endregion

        #region Unity cycle
        void OnEnable()
        {
            ProfileBike.partsChanged += OnBehaviourUpdated;
        }

        void OnDisable()
        {
            ProfileBike.partsChanged -= OnBehaviourUpdated;
        }
        #endregion

        #region Internal methods
        protected IEnumerable<BikePartData> GetParts()
        {
            // Where is lazy, so each caller filters the live part list again when it enumerates.
            return _module.bikeParts.Where(p => p.partInfo.partType == info);
        }
        #endregion

        #region GUI
        protected override void OnShow()
        {
            _module = AppModules.GetInstance<ProfileBike>();
        }
        #endregion
    }
}
