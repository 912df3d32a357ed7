/*
 * Shows the lock screen for a storyline level pack and closes its owning form once that pack is
 * bought. The pack comes from view parameters or saved data. The purchase listener is attached
 * only while the view is enabled.
 */
namespace Vellatix.Dirt
{
    using System;
    using Vellatix.Json;
    using UnityEngine;

    public class GUIViewStorylinePackLock : GUIView
    {
        StorylineLevelPackInfo _levelPackInfo;
        GamePurchases _module;

        public StorylineLevelPackInfo levelPackInfo => _levelPackInfo;

        public override void OnParams(object[] args)
        {
            _levelPackInfo = (StorylineLevelPackInfo)args[0];
        }

        protected override void OnShow()
        {
            _module = AppModules.GetInstance<GamePurchases>();
        }

        public override void OnLoadData(Hash hash)
        {
            _levelPackInfo = hash.GetDBItem<StorylineLevelPackInfo>("pack");
        }

        public override void OnSaveData(Hash hash)
        {
            hash.Set("pack", _levelPackInfo);
        }

        public void G_Buy()
        {
            Debug.LogWarning("Obsolete");
        }

        void OnEnable()
        {
            // Subscribing on enable and unsubscribing on disable keeps the static event from
            // calling a disabled view.
            GamePurchases.itemBought += OnItemBought;
        }

        void OnDisable()
        {
            GamePurchases.itemBought -= OnItemBought;
        }

        void OnItemBought(IBuyable item)
        {
            // Only a purchase of this same pack object closes the form; other purchases are
            // ignored.
            if (item == levelPackInfo)
            {
                GetOwner<GUIFormBase>().Close();
            }
        }
    }
}
