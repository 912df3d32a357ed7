/*
 * Holds the bike shown in the customization scene and its BikeData, which can differ from the
 * profile's bike while the player browses. Instantiated bikes and cover objects are cached by bike
 * info, so switching bikes reuses scene objects. Selection methods replace the data, rebuild or
 * reactivate the model and call Changed, which raises bikeChanged and refreshes data-bound
 * receivers. Purchases go through ProfileInventory, and OnItemUpgraded then writes the choice into
 * the profile and refreshes the view. Part purchases run as a coroutine that wraps the inventory
 * upgrade in the BikeCustomizationEffects stages and sets upgradeInProgress for the duration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class BikeCustomizationPositions : CustomizationBase, IDataSource
    {
        public ItemNoticeInfo bikeNoticeInfo;
        static BikeCustomizationPositions _instance;

        public Transform bikePosition;
        BikeCustomizationEffects _effects;

        Profile _profile;
        ProfileBikes _profileBikes;

        Bike _bike;
        BikeData _bikeData;
        BikePartTypeInfo _upgradeType;
        bool _upgradeInProgress;

        public readonly DataEventReceivers receivers = new DataEventReceivers();

        /// <summary>
        /// Bike models keyed by bike info; RecreateBike replaces an entry whose object has been
        /// destroyed.
        /// </summary>
        Dictionary<BikeInfo, Bike> _bikesCache = new Dictionary<BikeInfo, Bike>();
        /// <summary>
        /// Placeholders built in Init from each sorted bike's Cover prefab, shown instead of the
        /// model while that bike is not upgraded.
        /// </summary>
        Dictionary<BikeInfo, GameObject> _bikesCoverCache = new Dictionary<BikeInfo, GameObject>();

        object _cache;

        public Bike bike { get { return _bike; } }
        public BikeData bikeData { get { return _bikeData; } }
        public BikePartTypeInfo upgradeType { get { return _upgradeType; } }
        public bool hasUpgradePartType { get { return upgradeType != null; } }
        public bool upgradeInProgress { get { return _upgradeInProgress; } }

        public bool sourceEnabled
        {
            get
            {
                return bikeData != null;
            }
        }
        DataEventReceivers IDataSource.receivers { get { return receivers; } }

        public static BikeCustomizationPositions instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Runs from CustomizationBase.Awake. Covers are created inactive up front, and
        /// RecreateBike later looks them up by bike info.
        /// </summary>
        protected override void Init()
        {
            this.CheckInstance(ref _instance);
            _effects = GetComponent<BikeCustomizationEffects>();
            _profile = Profile.instance;
            _profileBikes = AppModules.GetInstance<ProfileBikes>();
            foreach (var i in BikeInfoUtils.sortedBikes)
            {
                var c = DBUtils.InstantiatePrefab(i, bikePosition, "Cover");
                c.gameObject.ChangeActive(false);
                _bikesCoverCache.Add(i, c);
            }
        }

        private void Changed()
        {
            CommonUtils.SafeInvoke(bikeChanged);
            DataBindingUtils.UpdateReceivers(this);
        }

        /// <summary>
        /// Replaces the browsed data with fresh data from ProfileBikes for bikeInfo, rebuilds the
        /// model and clears the selected part type.
        /// </summary>
        public void Reset(BikeInfo bikeInfo)
        {
            _bikeData = _profileBikes.CreateBikeData(bikeInfo);
            RecreateBike(_bikeData);
            _upgradeType = null;
            Changed();
        }

        /// <summary>
        /// Returns to the profile's bike; the bike hangar calls this when its frame is backed out
        /// of.
        /// </summary>
        public void Reset()
        {
            Reset(_profileBikes.bike);
        }

        /// <summary>
        /// _bikeData must already be set, as by Reset. Only an upgraded bike becomes the profile's
        /// bike; a non-upgraded one is previewed behind its cover, and OnItemUpgraded stores it
        /// once it is bought.
        /// </summary>
        public void SetBike(BikeInfo item)
        {
            if (item == null || _bikeData.info == item)
                return;
            _bikeData = _profileBikes.CreateBikeData(item);
            if (_profileBikes.bike != item && item.IsUpgraded())
                _profileBikes.bike = item;
            RecreateBike(_bikeData);
            Changed();
            ResetUpgradeType();
        }

        public void SetPartType(BikePartTypeInfo item)
        {
            _upgradeType = item;
            Changed();
        }

        public void ResetUpgradeType()
        {
            if (_upgradeType != null)
            {
                _upgradeType = null;
                Changed();
            }
        }

        /// <summary>
        /// Ignores a style that belongs to another bike. The style is shown at once but saved to
        /// the profile only if it is already upgraded; otherwise BuyCurrentStyle and then
        /// OnItemUpgraded save it.
        /// </summary>
        public void SetBikeStyle(BikeStyleInfo item)
        {
            if (item == null || _bikeData.styleInfo == item || _bikeData.info != item.bike)
                return;
            _bikeData.styleInfo = item;
            var entry = _profileBikes.GetBikeEntry(_bikeData.info);
            if (entry.currentStyleInfo != item && item.IsUpgraded())
                _profileBikes.SetBikeStyle(_bikeData.info, item);
            RecreateBike(_bikeData);
            Changed();
            ResetUpgradeType();
        }

        /// <summary>
        /// Reverts the preview to the style the profile has saved for the current bike.
        /// </summary>
        public void ResetBikeStyle()
        {
            var entry = AppModules.GetInstance<ProfileBikes>().GetBikeEntry(_bikeData.info);
            SetBikeStyle(entry.currentStyleInfo);
        }

        private void DisableUpgradeModel(BikePartTypeInfo item)
        {
            if (item == null)
                return;
            var info = _bikeData.info.GetProfilePart(item);
            var model = _bikeData.GetPart(item);
            if (info != model)
            {
                _bikeData.SetPart(info);
            }
        }

        private void EnableUpgradeModel(BikePartTypeInfo item)
        {
            if (item == null)
                return;
            var info = _bikeData.info.GetProfilePart(item);
            var next = info.next;
            if (next != null && info != next)
                _bikeData.SetPart(next);
        }

        public void BuyCurrentBike()
        {
            var info = _bikeData.info;
            var profileInv = AppModules.GetInstance<ProfileInventory>();
            if (info.IsUpgraded())
                return;
            profileInv.UpgradeItem(info, true);
        }

        /// <summary>
        /// Buys the first non-upgraded part of the selected type, so parts are bought in the order
        /// GetParts returns them. It logs a warning and returns when no type is selected, every
        /// part is upgraded or a purchase is already running.
        /// </summary>
        public void BuyCurrentPart()
        {
            if (_upgradeType == null)
            {
                Debug.LogWarning("No type for upgarde");
                return;
            }
            var part = _bikeData.info.GetParts(_upgradeType).FirstOrDefault(UpgradableUtils.IsNonUpgraded);
            if (part == null)
            {
                Debug.LogWarning("Fully upgraded " + _upgradeType + " for " + _bikeData.info);
                return;
            }
            if (_upgradeInProgress)
            {
                Debug.LogWarning("Upgrade in progress");
                return;
            }
            this.RestartCoroutine<BikePartInfo>(C_BuyCurrentUpgradeType, part);
        }

        /// <summary>
        /// Upgrades the step after the current upgrade level; when next is null, nothing happens.
        /// </summary>
        public void BuyCurrentUpgrade()
        {
            var info = _bikeData.upgradeInfo.next;
            if (info != null)
                info.UpgradeItem();
        }

        public void BuyCurrentStyle()
        {
            _bikeData.styleInfo.UpgradeItem();
        }

        void OnEnable()
        {
            ProfileInventory.itemUpgraded += OnItemUpgraded;
        }

        void OnDisable()
        {
            ProfileInventory.itemUpgraded -= OnItemUpgraded;
        }

        IEnumerator C_Cache()
        {
            var objects = new List<UnityEngine.Object>();
            foreach (var i in DB.GetItems<BikePartInfo>())
            {
                objects.Add(i.LoadPrefab());
                yield return 0;
            }
            _cache = objects;
        }

        /// <summary>
        /// The previous model and cover are hidden only when the bike actually changes. The new
        /// bike shows its model if upgraded and its cover otherwise, and Reconstruct runs only for
        /// upgraded bikes, after Init has taken the new data.
        /// </summary>
        public Bike RecreateBike(BikeData bikeData)
        {
            Bike bike;
            if (!_bikesCache.TryGetValue(bikeData.info, out bike) || bike.IsDestroyed())
            {
                bike = InstantiateBike(bikeData, bikePosition);
                _bikesCache.AddOrSet(bikeData.info, bike);
            }
            if (_bike != null && _bike != bike)
            {
                _bike.gameObject.ChangeActive(false);
                _bikesCoverCache.GetValue(_bike.data.info, null).ChangeActive(false);
            }
            var upgraded = bikeData.info.IsUpgraded();
            bike.gameObject.ChangeActive(upgraded);
            _bikesCoverCache.GetValue(bikeData.info, null).ChangeActive(!upgraded);
            _bike = bike;
            _bike.Init(bikeData);
            if (upgraded)
                _bike.Reconstruct();
            return _bike;
        }

        /// <summary>
        /// Clones the bike's Customization prefab at point, then sets its local position and
        /// rotation from BikeSize's bottom point and bottom rotation.
        /// </summary>
        static Bike InstantiateBike(BikeData bikeData, Transform point)
        {
            var bike = bikeData.info.LoadBike("Customization").Clone();
            bike.transform.ResetPRS(point);
            var size = bike.GetComponent<BikeSize>();
            bike.transform.localPosition = size.GetBottomPoint();
            bike.transform.localRotation = size.GetBottomRotation();
            return bike;
        }

        /// <summary>
        /// Reacts to any inventory upgrade, not only those started here. A bought bike becomes the
        /// profile's bike and has its cover swapped for the model, and a bought style is saved. A
        /// bought part refreshes the selected type's part from the profile, and a bought upgrade
        /// level replaces the shown level with the profile's.
        /// </summary>
        private void OnItemUpgraded(IUpgradable item)
        {
            if (item is BikeInfo)
            {
                _profileBikes.bike = _bikeData.info;
                RecreateBike(_bikeData);
            }
            else if (item is BikeStyleInfo)
            {
                _profileBikes.SetBikeStyle(_bikeData.info, _bikeData.styleInfo);
            }
            else if (item is BikePartInfo)
            {
                _bikeData.SetPart(_bikeData.info.GetProfilePart(_upgradeType));
                Changed();
            }
            else if (item is BikeUpgradeInfo)
            {
                _bikeData.SetUpgrade(_bikeData.info.GetProfileUprade());
                Changed();
            }
        }

        /// <summary>
        /// upgradeInProgress is raised before the first effect and cleared only after the finish
        /// effect, so BuyCurrentPart refuses a second purchase in between. The show effect plays
        /// only when the item reports itself upgraded after the inventory call.
        /// </summary>
        IEnumerator C_BuyCurrentUpgradeType(BikePartInfo item)
        {
            _upgradeInProgress = true;
            Changed();
            yield return _effects.PrepareUpgardePurchaseEffect();
            var inventory = AppModules.GetInstance<ProfileInventory>();
            yield return inventory.UpgradeItem(item, false);
            if (item.IsUpgraded())
                yield return _effects.ShowUpgardeEffect();
            yield return _effects.ClearUpgradePurchaseEffect();
            _upgradeInProgress = false;
            Changed();
        }

        public static event Action bikeChanged;
    }
}
