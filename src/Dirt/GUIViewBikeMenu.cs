/*
 * Connects a bike menu view to the hangar, the menu and the profile bike module. OnShow caches
 * those references, and the properties read or write through them, so the properties need OnShow
 * to have run first. While the view is enabled, the profile's static bikeChanged event calls
 * OnBehaviourUpdated.
 */
using UnityEngine;
using Vellatix.Json;
using Vellatix.Applet;
using Vellatix.Server;
using Vellatix;
using Vellatix.Async;

namespace Vellatix.Dirt
{
	public class GUIViewBikeMenu : GUIView
	{

		private BikeCustomizationHangar _bikeHangar;
		private BikeMenu _bikeMenu;
		private ProfileBike _profileBike;

		public float bikeRotation
		{
			get { return _bikeHangar.rotation; }
			set { _bikeHangar.rotation = value; }
		}

		public bool showFullStats 
		{
			get { return _bikeMenu.showFullStats; }
			set { _bikeMenu.showFullStats = value; }
		}

		public StatData[] currentBikeStats 
		{
			get { return _profileBike.currentBikeStats; }
		}

		public PerkData[] currentBikePerks 
		{
			get { return _profileBike.currentBikePerks; }
		}

		public int currentBikePower 
		{
			// Power is recalculated from the current bike data on every read.
			get { return BikeUtils.CalculateBikePower(_profileBike.currentBikeData); }
		}

		private void OnEnable()
		{
			ProfileBike.bikeChanged += OnBehaviourUpdated;
		}

		private void OnDisable()
		{
			ProfileBike.bikeChanged -= OnBehaviourUpdated;
		}

		protected override void OnShow ()
		{
			_bikeHangar = BikeCustomizationHangar.instance;
			_bikeMenu = BikeMenu.instance;
			_profileBike = AppModules.GetInstance<ProfileBike>();
		}

		/// <summary>
		/// Data is reset first so the recreated bike is built from the reset values.
		/// </summary>
		public void ResetBike()
		{
			_bikeMenu.ResetBikeData();
			_bikeMenu.RecreateCurrentBike();
		}

		public void ShowFullStats()
		{
			_bikeMenu.showFullStats = true;
		}

		public void HideFullStats()
		{
			_bikeMenu.showFullStats = false;
		}
	}
}
