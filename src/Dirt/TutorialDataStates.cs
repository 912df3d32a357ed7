/*
 * Data source of tutorial conditions recomputed on every read from app modules, the database and
 * the profile: menu state, grind point unlocks, bike upgrades, material installation or farming,
 * pending rewards and remaining tutorial levels. It reports itself enabled only after Start has
 * run, and both Start and UpdateData call OnDataChanged so bound consumers read the values again.
 */
using System.Collections.Generic;
using System.Linq;
using Vellatix.Binding;

namespace Vellatix.Dirt
{
	public class TutorialDataStates : DataSource
	{
		public bool started { get; private set; }

		public override bool sourceEnabled { get { return started; } }

		public bool isMainMenu { get { return AppModules.GetInstance<App>().isMainMenu; } }

		public bool oneGrindPointUnlocked
		{
			get { return DB.GetItems<GrindPointInfo>().Count(l => l.IsUnlocked()) == 1; }
		}

		public bool termsOfUseAccepted { get { return AppModules.GetInstance<App>().termsOfUseInfo.boolean; } }

		/// <summary>
		/// Sums upgraded slots over all sorted bikes; e.g. two bikes with 1 and 0 upgraded slots
		/// give 1, so oneBikesUpgardes is true and noBikesUpgrades false.
		/// </summary>
		public int bikesUpgradesCount
		{
			get { return BikeInfoUtils.sortedBikes.Sum(b => GetBikeUpgradesCount(b)); }
		}

		public bool noBikesUpgrades { get { return bikesUpgradesCount == 0; } }

		public bool oneBikesUpgardes { get { return bikesUpgradesCount == 1; } }

		/// <summary>
		/// True when exactly one sorted bike is reported as upgraded.
		/// </summary>
		public bool oneBikeAvailable { get { return BikeInfoUtils.sortedBikes.Count(b => UpgradableUtils.IsUpgraded(b)) == 1; } }

		public bool haveBikePartSlotsForFarming
		{
			get { return BikeInfoUtils.sortedBikes.Any(CanFarmingMaterialsForBike); }
		}

		public bool canInstallMaterials { get { return BikeInfoUtils.sortedBikes.Any(CanIntallMaterialsInBike); } }

		public bool hasUncompletedTutorialLevels
		{
			get { return AppModules.GetInstance<Tutorial>().currentTutorialLevel != null; }
		}

		/// <summary>
		/// Skips free-upgrade parts; for each other part, counts the profile entry's slots that are
		/// upgraded under that entry's slot mask.
		/// </summary>
		public int GetBikeUpgradesCount(BikeInfo bike)
		{
			var profileBikes = AppModules.GetInstance<ProfileBikes>();
			var result = 0;
			foreach (var part in bike.GetParts())
			{
				if (part.IsFreeUpgrade())
				{
					continue;
				}

				var entry = profileBikes.GetBikePartEntry(part);
				result += entry.slots.Count(s => entry.IsSlotUpgraded(s, entry.slotsMask));
			}

			return result;
		}

		/// <summary>
		/// Yields nothing for a bike that is not upgraded; otherwise lazily yields the profile
		/// entry of the next part for each profile part that has one.
		/// </summary>
		private IEnumerable<BikePartEntry> GetBikePartsForUpgarde(BikeInfo bike)
		{
			if (!UpgradableUtils.IsUpgraded(bike))
			{
				yield break;
			}

			var profileBikes = AppModules.GetInstance<ProfileBikes>();
			foreach (var part in bike.GetProfileParts())
			{
				var nextPart = part.next;
				if (nextPart == null)
				{
					continue;
				}

				yield return profileBikes.GetBikePartEntry(nextPart);
			}
		}

		/// <summary>
		/// True when any next-part slot can be installed and its price is affordable now.
		/// </summary>
		public bool CanIntallMaterialsInBike(BikeInfo bike)
		{
			return GetBikePartsForUpgarde(bike)
				.Any(e => e.slots.Any(s => s.canInstall && PaymentDataUtils.CanBuy(s.price)));
		}

		public bool CanFarmingMaterialsForBike(BikeInfo bike)
		{
			return GetBikePartsForUpgarde(bike).Any(e => e.slots.Any(s => UpgradableUtils.CanFarming(s)));
		}

		public bool hasUnreleasedRewards
		{
			get { return AppModules.GetInstance<ProfileRewards>().hasUncompletedRewards; }
		}

		private void Start()
		{
			started = true;
			OnDataChanged();
		}

		public void UpdateData()
		{
			OnDataChanged();
		}
	}
}
