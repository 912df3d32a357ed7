/*
 * Checks a bike item against the current ride's level. The level's power requirement and free-bike
 * list decide whether the bike may be used, and choosing the bike hands it to the nearest picker
 * view above.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewBikeInfoPlay: GUIDBItemView
	{
		public BikeInfo bike
		{ get { return GetItem<BikeInfo>(); } }

		public ProfileBikeEntry bikeEntry
		{ get { return AppModules.GetInstance<ProfileBikes>().GetBikeEntry(bike); } }
	
		public IPlayableInfo currentLevel
		{ get { return CurrentRide.info; } }

		public IPlayableBaseEntry currentLevelEntry
		{ get { return CurrentRide.info.GetEntry(); } }

		public bool hasCurrenLevel
		{ get { return currentLevel != null; } }
	
		public int currentPower
		{ get { return bikeEntry.bikePower; } }
		
		public int requiredBikePower
		{ get { return currentLevelEntry.minBikePower; } }
		
		public bool enoughBikePower
		{ get { return currentPower >= requiredBikePower; } }
		
		public bool isFreeToPlay
		{ get { return CurrentRide.info.GetEntry().freeBikes.Contains(bike); } }
		
		/// <summary>
		/// &amp;&amp; binds tighter than ||, so a bike on the level's free list passes even when it
		/// is not upgraded or is short of power.
		/// </summary>
		public bool canUseBike
		{ get { return UpgradableUtils.IsUpgraded(bike) && enoughBikePower || isFreeToPlay; } }

		public void OpenUpgarde()
		{
			AppModules.GetInstance<GUIGame>().OpenBikeUpgrade(bike);
		}

		/// <summary>
		/// A bike the level allows becomes the bike the picker of its own popup or row (the nearest above it)
		/// rides with.
		/// </summary>
		public void G_Choose()
		{
			if (canUseBike)
			{
				// Walks up from the parent through each ancestor, asks each one for a picker in
				// its children, and takes the first hit. First throws if no ancestor yields one.
				transform.parent.GetComponentsInParent<Transform>().Select(t => t.GetComponentInChildren<GUIItemViewChooseCurrentLevelBike>()).First(p => p != null).selectedBike = bike;
			}
		}
	}
}
