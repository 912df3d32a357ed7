/*
 * Builds the list of bikes a level may be ridden with and keeps the shared current-ride bike
 * inside that list. OnUpdateItem takes the level's own bikes, falls back to the scene's and then
 * to the globally sorted list, copies and sorts them by index, and resets the ride bike when it is
 * not among them. OnShow reruns this whenever an item is set.
 */
using System;

using UnityEngine;

using Vellatix.Json;

using MelonyUtils = Vellatix.Dirt.LinqReplacement;

namespace Vellatix.Dirt
{
	public class GUIItemViewChooseCurrentLevelBike : GUIDBItemView
	{
		private BikeInfo[] _availableBikes;

		public IPlayableInfo info
		{
			get { return this.GetItem<IPlayableInfo>(); }
		}

		public IPlayableBaseEntry entry
		{
			get { return info.GetEntry(); }
		}

		public RideSceneInfo sceneInfo
		{
			get { return entry.sceneInfo; }
		}

		public BikeInfo[] availableBikes
		{
			get { return _availableBikes; }
		}

		public BikeInfo selectedBike
		{
			// Reading never stores the default; only the setter writes the shared ride and
			// refreshes bindings.
			get { return CurrentRide.bike ?? defaultBike; }
			set
			{
				CurrentRide.bike = value;
				OnBehaviourUpdated();
			}
		}

		public BikeInfo defaultBike
		{
			// Picks the upgraded bike with the highest power in the player's profile; with none
			// upgraded it takes the lowest-index bike, or null for an empty list.
			get { return _availableBikes.Where(b => b.IsUpgraded()).MaxElementOrDefault(b => AppModules.GetInstance<ProfileBikes>().GetBikeEntry(b).bikePower) ?? _availableBikes.FirstOrDefault(); }
		}

		protected override void OnUpdateItem()
		{
			var bikes = entry.bikes;
			if (bikes.Length == 0)
			{
				bikes = sceneInfo.bikes;
			}

			if (bikes.Length == 0)
			{
				bikes = BikeInfoUtils.sortedBikes;
			}

			_availableBikes = ArrayUtils.CreateCopy(bikes);
			ArrayUtils.Sort(_availableBikes, b => b.index);
			// No bike chosen yet, or one carried over from another level that is not allowed here,
			// is replaced by the default.
			if (!_availableBikes.Contains(CurrentRide.bike))
			{
				ResetBike();
			}
		}

		public void ResetBike()
		{
			selectedBike = defaultBike;
		}

		protected override void OnShow()
		{
			if (item != null)
			{
				OnUpdateItem();
			}
		}
	}
}
