/*
 * Central hub for the game's popups, frame navigation and floating effect messages. Awake
 * registers the component as a static instance, and most static methods reach their serialized
 * popup references through it, so they need that instance to have awoken. Navigation coroutines
 * unwind frames to the hangar start frame, focus the hangar camera on the matching menu point,
 * then show the target frame. Effect messages queue in a list that one coroutine drains, one
 * message at a time. A profile change refreshes every active child view.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIGame : MonoBehaviour
    {
        public AudioClip defaultButtonClick;

        [SerializeField]
        GUIPopupInfo _convertGameResourcePopup;
        [SerializeField]
        GUIFrameInfo _mapFrameInfo;
        [SerializeField]
        GUIFrameInfo _bikeUpgradeFrameInfo;
        [SerializeField]
        GUIPopupInfo _startLevelPopupInfo;
        [SerializeField]
        GUIPopupInfo _inventoryItemLinksPopupInfo;
        [SerializeField]
        GUIPopupInfo _termsOfUseInfo;
        [SerializeField]
        GUIPopupInfo _newAppVersionInfo;
        [SerializeField]
        GUIPopupInfo _commonLockItemsPopup;
        [SerializeField]
        GUIMessage _messagePrefab;
        [SerializeField]
        GUIPopupInfo _helperPopupInfo;

        [SerializeField]
        GUIPopupInfo _shopProductsPopup;

        /// <summary>
        /// ShowPurchases uses the first entry whose currency matches.
        /// </summary>
        [SerializeField]
        PurchasePopup[] _purchasePopups;
        /// <summary>
        /// GetActiveLockerPopup uses the first entry whose locker matches an incomplete lock item.
        /// </summary>
        [SerializeField]
        LockerPopup[] _lockerPopups;

        /// <summary>
        /// Assigned in Awake and dereferenced by the static popup methods.
        /// </summary>
        static GUIGame _instance;

        /// <summary>
        /// Message queue. The head entry stays in the list while it is on screen and is removed
        /// after one second.
        /// </summary>
        readonly List<EffectMessageData> _effectMessages = new List<EffectMessageData>();

        List<GUIView> _viewsCache = new List<GUIView>();

        #region MonoBehaviour
        void Awake()
        {
            MonoBehaviourUtils.CheckGlobalInstance(this, ref _instance);
        }
        #endregion

        #region Popups
        public static Coroutine ShowConvertGameResource(PaymentData price, Action acceptCallback, ShowOptions options)
        {
            return GUIPopups.instance.Show(_instance._convertGameResourcePopup, options, price, acceptCallback);
        }

        public static Coroutine ShowPurchases(GameCurrencyInfo currency)
        {
            return ShowPurchases(currency, ShowOptions.None);
        }

        /// <summary>
        /// Returns null and shows nothing when no popup is mapped to the currency or that popup is
        /// already shown, so callers that yield on the result must accept null.
        /// </summary>
        public static Coroutine ShowPurchases(GameCurrencyInfo currency, ShowOptions options)
        {
            var gui = GUIPopups.instance;

            var popup = _instance._purchasePopups.Where(p => p.gameResourceInfo == currency).Select(p => p.popupInfo).FirstOrDefault();
            if (popup == null)
            {
                Debug.LogWarning("No popup for " + currency);
                return null;
            }

            if (gui.IsShowed(popup))
            {
                return null;
            }

            return gui.Show(popup, options);
        }

        public static Coroutine ShowShopProducts(ShopProductGroupInfo info)
        {
            return GUIPopups.instance.Show(_instance._shopProductsPopup, ShowOptions.Force, info);
        }

        /// <summary>
        /// Scrolls the shop so the group's view comes into focus.
        /// </summary>
        public static void SetFocusOnShopProductGroup(ShopProductGroupInfo info, bool immediate = false)
        {
            // Resets every matching active group view that has a ScrollFocusObject, not only the
            // first one. GetComponentsInChildren skips inactive objects by default.
            foreach (var view in _instance.GetComponentsInChildren<GUIItemViewShopProductGroupInfo>())
            {
                var focus = view.GetComponent<ScrollFocusObject>();
                if (view.info != info || focus == null)
                    continue;
                if (immediate)
                    focus.ResetFocusImmediate();
                else
                    focus.ResetFocus();
            }
        }

        public static void ShowLockers(ILockable target)
        {
            GUIPopups.instance.Show(_instance._commonLockItemsPopup, ShowOptions.Force, target);
        }

        /// <summary>
        /// Checks lock items in order and skips completed ones. The first incomplete item whose
        /// locker has a mapped popup wins, and an unmapped incomplete item does not end the search.
        /// For example, A (done), B (no popup), C (popup P) yields P. Returns null if every item is
        /// complete or none is mapped.
        /// </summary>
        static GUIPopupInfo GetActiveLockerPopup(ILockable target)
        {
            var lockerPopups = _instance._lockerPopups;
            var lockers = AppModules.GetInstance<ProfileLockers>();

            //Find uncomplete item for any locker
            foreach (var lockItem in target.lockItems)
            {
                if (lockers.IsLockItemCompleted(lockItem))
                {
                    continue;
                }

                foreach (var popup in lockerPopups)
                {
                    if (popup.lockerInfo == lockItem.lockerInfo)
                    {
                        return popup.popupInfo;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Falls back to the common lock-items popup when no locker-specific popup applies.
        /// </summary>
        public static void ShowActiveLocker(ILockable target)
        {
            var popup = GetActiveLockerPopup(target);
            if (popup == null)
            {
                ShowLockers(target);
            }
            else
            {
                GUIPopups.instance.Show(popup, ShowOptions.Force, target);
            }
        }

        /// <summary>
        /// A convertible resource gets the conversion popup with release as its accept callback.
        /// Otherwise the purchase popup opens and release is not passed on.
        /// </summary>
        public static void ShowPriceData(PaymentData price, Action release)
        {
            var resource = price.gameResource;

            if (resource.convertResource != null)
            {
                ShowConvertGameResource(price, release, ShowOptions.None);
            }
            else
            {
                ShowPurchases(resource);
            }
        }

        public static void ShowInventoryItemLinks(UpgradeSlotEntry slot)
        {
            var popup = slot.info.inventoryItem.type.itemLinksPopup;
            GUIPopups.instance.Show(popup, ShowOptions.Force, slot);
        }

        public static void ShowHelper(string text)
        {
            GUIPopups.instance.Show(_instance._helperPopupInfo, ShowOptions.Force, text);
        }

        /// <summary>
        /// True when the helper popup is visible or any other popup on its layer is.
        /// </summary>
        public static bool IsHelperShowed()
        {
            return IsPopupShowed(_instance._helperPopupInfo) || IsLayerShowed(_instance._helperPopupInfo.layer);
        }

        /// <summary>
        /// A popup counts as shown only in the Showing or Ready state.
        /// </summary>
        public static bool IsPopupShowed(GUIPopupInfo popupInfo)
        {
            var state = GUIPopups.instance.GetState(popupInfo);
            return state == GUIModuleState.Showing || state == GUIModuleState.Ready;
        }

        public static bool IsLayerShowed(GUILayerInfo layerInfo)
        {
            var popups = GUIPopups.instance.GetPopups(layerInfo);

            foreach (var popupInfo in popups)
            {
                if (IsPopupShowed(popupInfo))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Restarting the coroutine mid-wait is harmless. The head message keeps its showed flag
        /// and start time, so the new run only waits out the time that remains.
        /// </summary>
        public static void ShowEffectMessage(string text)
        {
            var message = new EffectMessageData();
            message.text = text;

            _instance._effectMessages.Add(message);

            MonoBehaviourUtils.RestartCoroutine(_instance, _instance.C_UpdateMessage);
        }

        /// <summary>
        /// An unshown head message is cloned under this transform and stamped with the current
        /// time. Without yielding, the loop then sees it as shown and waits frame by frame until
        /// one second has passed before removing it. For example, a message shown at t=5.0 is
        /// removed on the first frame at or after t=6.0, and the next message appears in that same
        /// frame.
        /// </summary>
        IEnumerator C_UpdateMessage()
        {
            while (_effectMessages.Count > 0)
            {
                var data = _effectMessages[0];

                if (data.showed)
                {
                    while (data.time + 1f> Time.time)
                    {
                        yield return 0;
                    }

                    _effectMessages.RemoveAt(0);
                }
                else
                {
                    var messageView = _messagePrefab.Clone();
                    messageView.message = data.text;
                    messageView.transform.ResetPRS(transform);

                    data.showed = true;

                    data.time = Time.time;
                }
            }
        }

        #region MonoBehaviour
        void OnEnable()
        {
            // Handlers exist only while the component is enabled. OnDisable removes both, so the
            // static events do not call a disabled hub.
            ServerProfile.profileChanged += OnProfileChanged;
            App.gameStart += OnGameStart;
        }

        void OnDisable()
        {
            ServerProfile.profileChanged -= OnProfileChanged;
            App.gameStart -= OnGameStart;
        }
        #endregion

        /// <summary>
        /// The terms of use are asked at the start of the game until they are accepted.
        /// </summary>
        void OnGameStart()
        {
            if (!App.instance.termsOfUseInfo.boolean)
            {
                GUIPopups.instance.Show(_termsOfUseInfo, ShowOptions.Force);
            }
        }

        #region Server Profile
        /// <summary>
        /// Can also be run from the inspector context menu. Refreshes only the GUIViews under this
        /// object that are active.
        /// </summary>
        [ContextMenu("Refresh views")]
        void OnProfileChanged()
        {
            _viewsCache.Clear();
            GetComponentsInChildren(_viewsCache);
            _viewsCache.ForEach(v => v.Refresh());
        }
        #endregion

        #region Navigation
        /// <summary>
        /// preShow sets the bike after the frames unwind but before the camera focus and the
        /// upgrade frame.
        /// </summary>
        public Coroutine OpenBikeUpgrade(BikeInfo bikeInfo)
        {
            return ShowMenu(_bikeUpgradeFrameInfo, () =>
            {
                BikeCustomizationPositions.instance.SetBike(bikeInfo);
            });
        }

        /// <summary>
        /// Unlike C_ShowMenu, this always backs out to the start frame. First throws if no hangar
        /// point is mapped to the upgrade frame.
        /// </summary>
        IEnumerator C_ShowBike(BikeInfo bikeInfo)
        {
            var gui = GUIFrames.instance;
            var hangar = HangarMenu.instance;

            var startFrame = hangar.GetComponentInChildren<GUIStartFrame>().frameInfo;

            yield return gui.Back(startFrame, ShowOptions.ForceImmediate);

            BikeCustomizationPositions.instance.SetBike(bikeInfo);

            var point = hangar.mainMenuPoints.First(p => p.frameInfo == _bikeUpgradeFrameInfo);
            hangar.camera.FocusOnPoint(point);

            yield return gui.Show(_bikeUpgradeFrameInfo);
        }

        public Coroutine ShowMenu(GUIFrameInfo menuFrame, Action preShow = null)
        {
            return StartCoroutine(C_ShowMenu(menuFrame, preShow));
        }

        /// <summary>
        /// If the target frame is already current, nothing runs, not even preShow. Backing out is
        /// skipped when already on the start frame, and camera focus is skipped when no hangar
        /// point matches.
        /// </summary>
        IEnumerator C_ShowMenu(GUIFrameInfo menuFrame, Action preShow)
        {
            var gui = GUIFrames.instance;
            var hangar = HangarMenu.instance;

            var currentFrame = gui.GetCurrentFrameInfo();
            if (currentFrame == menuFrame)
            {
                yield break;
            }

            var startFrame = hangar.GetComponentInChildren<GUIStartFrame>().frameInfo;
            if (currentFrame != startFrame)
            {
                yield return gui.Back(startFrame, ShowOptions.ForceImmediate);
            }

            preShow.SafeInvoke();

            var point = hangar.mainMenuPoints.FirstOrDefault(p => p.frameInfo == menuFrame);
            if (point != null)
            {
                hangar.camera.FocusOnPoint(point);
            }

            yield return gui.Show(menuFrame);
        }

        /// <summary>
        /// The item must also be a DBItem, or the cast throws InvalidCastException.
        /// </summary>
        public Coroutine ShowMap(IPlayableInfo item)
        {
            var entry = item.GetEntry();
            return ShowMap(entry.sceneInfo, (DBItem)item);
        }

        /// <summary>
        /// If the map frame does not exist yet, it is shown with the scene and target as
        /// parameters. Otherwise the existing map view is retargeted and focused, and null is
        /// returned because no transition runs.
        /// </summary>
        public Coroutine ShowMap(RideSceneInfo sceneInfo, DBItem target)
        {
            var mapFrame = GUIFrames.instance.GetComponent(_mapFrameInfo);
            if (mapFrame == null)
            {
                return GUIFrames.instance.Show(_mapFrameInfo, ShowOptions.ForceImmediate, sceneInfo, target);
            }
            else
            {
                var view = mapFrame.GetComponent<GUIViewRideSceneMap>();
                view.sceneInfo = sceneInfo;
                view.FocusOnItem(target, true);

                return null;
            }
        }
        #endregion

        public Coroutine ShowPlayPopup(IPlayableInfo item)
        {
            var popup = item.GetModule().customStartLevelPopup;
            popup = popup ?? _startLevelPopupInfo;

            return GUIPopups.instance.Show(popup, ShowOptions.None, item);
        }

        [Serializable]
        class PurchasePopup
        {
            public GUIPopupInfo popupInfo;
            public GameCurrencyInfo gameResourceInfo;
        }

        [Serializable]
        public class LockerPopup
        {
            public GUIPopupInfo popupInfo;
            public ProfileLockerInfo lockerInfo;
        }

        /// <summary>
        /// time holds the moment the message appeared and is only meaningful once showed is true.
        /// </summary>
        class EffectMessageData
        {
            public string text;
            public float time;
            public bool showed;
        }
    }
}
