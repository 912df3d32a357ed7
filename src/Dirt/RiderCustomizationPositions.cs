/*
 * Drives the rider shown in customization: it holds the current rider data, switches suit and
 * style, passes purchases to UpgradeItem and keeps the displayed Rider in step. Each suit has one
 * cached Rider instance. Switching hides the old instance and shows the cached one, creating a new
 * instance only when it is missing or destroyed. While enabled, upgrades reported by
 * ProfileInventory update the equipped suit, style or upgrade level.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.Dirt
{
	public class RiderCustomizationPositions : CustomizationBase
	{
		private static Action _riderChanged;
		private static Action _suitChanged;
		
		public Transform riderPosition;
		
		private ProfileRiders _profileRiders;
		
		private Rider _rider;
		private RiderData _riderData;
		
		private Dictionary<RiderSuitInfo, Rider> _suitsCache = new Dictionary<RiderSuitInfo, Rider>();
		private object _cache;
		
		private static RiderCustomizationPositions _instance;
		
		public static event Action riderChanged { add { _riderChanged += value; } remove { _riderChanged -= value; } }
		public static event Action suitChanged { add { _suitChanged += value; } remove { _suitChanged -= value; } }
		
		public Rider rider { get { return _rider; } }
		public RiderData riderData { get { return _riderData; } }
		
		public static RiderCustomizationPositions instance { get { return _instance; } }
		
		#region Unity
		
		protected override void Init ()
		{
			this.CheckInstance(ref _instance);
			
			_profileRiders = AppModules.GetInstance<ProfileRiders>();
		}
		
		void OnEnable ()
		{
			ProfileInventory.itemUpgraded += OnItemUpgraded;
		}
		
		void OnDisable ()
		{
			ProfileInventory.itemUpgraded -= OnItemUpgraded;
		}
		
		#endregion
		
		#region Public
		
		public void Reset ()
		{
			// _riderData is only set here and in SetSuit, which reads it first, so Reset has to
			// run before the other methods.
			_riderData = _profileRiders.CreateRiderData();
			RecreateRider(_riderData);
		}
		
		#endregion
		
		#region Private
		
		private IEnumerator C_Cache ()
		{
			var suitTargets = new List<object>();
			
			foreach (var suit in DB.GetItems<RiderSuitInfo>())
			{
				suitTargets.Add(DBUtils.Load<ObjectRefInfo>(suit, "Obj").target);
				yield return 0;
			}
			
			_cache = suitTargets;
		}
		
		public void SetSuit (RiderSuitInfo item)
		{
			// Selecting the suit already shown does nothing and fires no events.
			if (item == null || _riderData.info == item)
				return;
			
			// The switch takes the suit's own profile data, equips it only if it is upgraded, and
			// fires suitChanged before riderChanged.
			_riderData = _profileRiders.GetSuitEntry(item).CreateRiderData();
			EquipSuit();
			
			RecreateRider(_riderData);
			
			_suitChanged.SafeInvoke();
			
			Changed();
		}
		
		public void SetStyle(RiderSuitStyleInfo item)
		{
			// Ignores styles that belong to a suit other than the one shown.
			if (item == null || _riderData.styleInfo == item || _riderData.info != item.suit)
				return;
			
			_riderData.styleInfo = item;
			
			var entry = _profileRiders.GetSuitEntry(_riderData.info);
			
			// A style that is not upgraded is shown without being saved; only an upgraded style
			// different from the profile's current one is stored.
			if (entry.currentStyleInfo != item && item.IsUpgraded())
				_profileRiders.SetSuitStyle(_riderData.info, item);
			
			RecreateRider(_riderData);
			Changed();
		}
		
		public void ResetStyle ()
		{
			var entry = _profileRiders.GetSuitEntry(_riderData.info);
			SetStyle(entry.currentStyleInfo);
		}
		
		public void EquipSuit ()
		{
			var suitInfo = _riderData.info;
			var inventory = AppModules.GetInstance<ProfileInventory>();
			
			if (suitInfo.IsUpgraded())
				_profileRiders.riderSuit = suitInfo;
		}
		
		public void BuySuit ()
		{
			_riderData.info.UpgradeItem();
		}
		
		public void BuyStyle ()
		{
			_riderData.styleInfo.UpgradeItem();
		}
		
		public void BuyUpgrade ()
		{
			// Buys the next upgrade level; nothing happens when next is null.
			var upgrade = _riderData.upgradeInfo.next;
			
			if (upgrade != null)
				upgrade.UpgradeItem();
		}
		
		public Rider RecreateRider (RiderData riderData)
		{
			// Skips rebuilding when the shown rider's data has no changes relative to the
			// requested data.
			if (_rider != null && !_rider.data.HasChanges(riderData))
				return _rider;
			
			Rider instance;
			
			// The cache is keyed by suit, so style and upgrade changes reuse the suit's instance
			// and Init re-applies the data.
			if (!_suitsCache.TryGetValue(riderData.info, out instance) || instance.IsDestroyed())
			{
				instance = InstantiateRider(riderData, riderPosition);
				_suitsCache.AddOrSet(riderData.info, instance);
			}
			
			if (_rider != null && _rider != instance)
				_rider.gameObject.ChangeActive(false);
			
			instance.gameObject.ChangeActive(true);
			_rider = instance;
			
			_rider.Init(riderData);
			return _rider;
		}
		
        private static Rider InstantiateRider (RiderData riderData, Transform riderPosition)
		{
			var instance = riderData.riderInfo.LoadComponent<Rider>("Customization").Clone();
			instance.transform.ResetPR(riderPosition);
			
			return instance;
		}
		
		private void OnItemUpgraded (IUpgradable item)
		{
			if (_riderData != null && _riderData.info == item)
				EquipSuit();
			
			if (item is RiderSuitInfo && _riderData != null && _riderData.info == item)
				_profileRiders.riderSuit = _riderData.info;
				
			else if (item is RiderSuitStyleInfo)
				_profileRiders.SetSuitStyle(_riderData.info, _riderData.styleInfo);
			
			else if (item is RiderSuitUpgradeInfo)
			{
				// An upgrade purchase refreshes the level from the profile and fires riderChanged.
				_riderData.SetUpgrade(_riderData.info.GetProfileUprade());
				Changed();
			}
		}
		
		private void Changed ()
		{
			_riderChanged.SafeInvoke();
		}
		
		#endregion
	}
}
