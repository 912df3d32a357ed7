/*
 * Profile customization view whose properties read and write the ProfileCustomization singleton
 * captured on show. It refreshes on the singleton's changed event. The properties need OnShow to
 * have run first.
 */
using UnityEngine;

namespace Vellatix.Dirt.Views
{
    public class GUIViewProfileCustomization : GUIView
    {
		ProfileCustomization _customization;

        /// <summary>
        /// Writes go straight to the singleton, and any refresh comes from its changed event.
        /// </summary>
        public ProfileBackgroundInfo currentBackgroundInfo
        {
            get { return _customization.backgroundInfo; }
            set { _customization.backgroundInfo = value; }
        }

        public AvatarInfo currentAvatarInfo
        {
            get { return _customization.avatarInfo; }
            set { _customization.avatarInfo = value; }
        }

        public ProfileAnimationInfo currentAnimationInfo
        {
            get { return _customization.animationInfo; }
            set { _customization.animationInfo = value; }
        }

        public SmilePackInfo currentSmilePackInfo
        {
            get { return _customization.smilePackInfo; }
            set { _customization.smilePackInfo = value; }
        }

        /// <summary>
        /// Lists the smiles of the currently selected pack, so it needs a pack to be set.
        /// </summary>
        public SmileInfo[] smiles
        {
            get { return currentSmilePackInfo.smiles; }
        }

        protected override void OnShow()
        {
            _customization = ProfileCustomization.instance;
        }

        void OnEnable()
        {
            ProfileCustomization.changed += OnBehaviourUpdated;
        }

        void OnDisable()
        {
            ProfileCustomization.changed -= OnBehaviourUpdated;
        }

        public void PlayCurrentAnimation()
        {
            _customization.PlayCurrentAnimation();
        }
    }
}
