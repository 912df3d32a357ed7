/*
 * Profile module that creates one entry for each blueprint in the database in Awake and reloads
 * every entry from profile data on each Reload, ignoring the reset flag. Its helpers compare a
 * part upgrade's blueprint needs with the counts the player owns.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt {
	public class ProfileBikeBlueprints : MonoBehaviour, IProfileLoader {
		private Dictionary<BikeBlueprintInfo, BikeBlueprintEntry> _blueprints = new Dictionary<BikeBlueprintInfo, BikeBlueprintEntry>();

		string IProfileLoader.name { get { return base.name; } }
		
		private void Awake() {
			foreach (BikeBlueprintInfo blueprint in DB.GetItems<BikeBlueprintInfo>())
				_blueprints.Add(blueprint, new BikeBlueprintEntry(blueprint));
		}
		
		public BikeBlueprintEntry GetEntry(BikeBlueprintInfo item) {
			return _blueprints.GetValue(item);
		}
		
		void IProfileLoader.Reload(bool reset, ServerProfileData data) {
			_blueprints.ForEach(p => p.Value.Reload(data));
		}
		
		#region Helpers
		
		public bool HasEnoughBlueprints(BikePartUpgradeData upgradeData) {
			// Every requirement must be met, and an empty list returns true.
			return upgradeData.blueprints.All(b => GetEntry(b.blueprintInfo).count >= b.count);
		}
		
		public float GetBlueprintsProgress(BikePartUpgradeData upgradeData) {
			int count = 0;
			int total = 0;

			foreach (ReceiptBlueprintData data in upgradeData.blueprints) {
				count += GetEntry(data.blueprintInfo).count;
				total += data.count;
			}

			// Progress pools all counts, so extra copies of one blueprint offset a shortage of
			// another: needing 5 A and 5 B while owning 10 A and 0 B gives 1. A total of 0 gives
			// 0.
			return Mathf.InverseLerp(0, total, count);
		}
		
		#endregion
	}
}
