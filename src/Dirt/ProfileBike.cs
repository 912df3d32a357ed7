/*
 * Profile module that holds the player's bike parts, the saved bike, and an editable current bike.
 * On reload it loads the parts, rebuilds both bikes from stored part ids, flags newly seen parts,
 * and then raises partsChanged. Stats and perks are recomputed, and bikeChanged is raised,
 * whenever the current bike is updated. Server commands equip, disassemble and upgrade parts, and
 * the ids of unviewed parts are kept in settings under "newParts".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Async;
using Vellatix.Json;
using Vellatix.Applet;
using Vellatix.Server;
using Vellatix.Persistence;
using Vellatix.Connectivity;
using Vellatix.Social;
using Vellatix.Analytics;
using Debug = UnityEngine.Debug;


namespace Vellatix.Dirt
{
	public class ProfileBike : MonoBehaviour, IProfileLoader
	{
		/// <summary>
		/// Static events, so subscribers hear changes from any instance.
		/// </summary>
		public static event Action bikeChanged;
		public static event Action partsChanged;
		public static event Action partsRemoved;

		[NotNullField]
		public GameServerCommandInfo equipBikePartCommand;
		[NotNullField]
		public GameServerCommandInfo disassembleBikePartCommand;
		[NotNullField]
		public GameServerCommandInfo upgradeBikePartCommand;
		public BikeData currentBikeData;
		public BikeData profileBikeData;

		/// <summary>
		/// Re-sorted with InverseCompareBikeParts after every load; bikeParts returns this same
		/// list, not a copy.
		/// </summary>
		private List<BikePartData> _bikeParts = new List<BikePartData>();
		private HashSet<string> _newPartIds = new HashSet<string>();
		/// <summary>
		/// Parts seen at the previous reload; anything missing from this set is treated as newly
		/// acquired.
		/// </summary>
		private HashSet<BikePartData> _checkedBikeParts = new HashSet<BikePartData>();

		public StatData[] currentBikeStats { get; private set; }

		public PerkData[] currentBikePerks { get; private set; }

		public List<BikePartData> bikeParts
		{
			get { return _bikeParts; }
		}

		/// <summary>
		/// The loader name is the GameObject's name.
		/// </summary>
		string IProfileLoader.name
		{
			get { return base.name; }
		}

		private void OnEnable()
		{
			App.reloadSettings += OnReloadSettings;
		}

		private void OnDisable()
		{
			App.reloadSettings -= OnReloadSettings;
		}

		private void OnReloadSettings()
		{
			GameUtils.LoadSettings(this, LoadNewParts);
		}

		public void LoadNewParts(IDictionary<string, object> data)
		{
			ArrayUtils.SetItems<string>(_newPartIds, JsonValuesUtils.GetEnumerable<string>(data, "newParts"));
		}

		public void SaveNewParts(IDictionary<string, object> data)
		{
			JsonBaseUtils.Set(data, "newParts", LinqReplacement.ToArray<string>(_newPartIds));
		}

		void IProfileLoader.Reload(bool reset, ServerProfileData data)
		{
			// Parts load first because both bikes resolve their ids against _bikeParts, and the
			// new-part check reads currentBikeData.
			LoadParts(data.data);
			LoadCurrentBike(reset, data.data);
			CheckNewBikeParts(reset);
			CommonUtils.SafeInvoke(partsChanged);
		}

		public void LoadParts(IDictionary<string, object> data)
		{
			var partsData = JsonValuesUtils.GetChildren<IDictionary<string, object>>(data, "bikeParts");
			ServerItems.ReloadItems<BikePartData>(partsData);
			ArrayUtils.SetItems<BikePartData>(_bikeParts, ServerItems.GetItems<BikePartData>());
			_bikeParts.Sort(BikeUtils.InverseCompareBikeParts);
		}

		public void LoadCurrentBike(bool resetCurrent, IDictionary<string, object> data)
		{
			// A missing entry yields an empty object, so every stored id becomes an empty string
			// and later falls back to a random part.
			IDictionary<string, object> bikeJsonData = JsonValuesUtils.GetChildOrCreate(data, "currentBikeData");
			Dictionary<BikePartType, string> profileIds = LinqReplacement.ToDictionary<BikePartType, BikePartType, string>(
				DB.GetItems<BikePartType>(),
				k => k,
				v => JsonValuesUtils.GetString(bikeJsonData, v.name, string.Empty));
			profileBikeData = CreateProfileBikeData(profileIds);
			// On reset or first load the current bike copies the profile bike. Otherwise the
			// current part ids are resolved again against the freshly loaded parts, which keeps
			// unsaved choices while pointing at the new part objects.
			if (resetCurrent || currentBikeData == null) {
				currentBikeData = new BikeData();
				profileBikeData.parts.ForEach(currentBikeData.SetPart);
			} else {
				Dictionary<BikePartType, string> currentIds = LinqReplacement.ToDictionary<BikePartType, BikePartType, string>(
					DB.GetItems<BikePartType>(),
					k => k,
					v => currentBikeData.GetPart(v).id);
				currentBikeData = CreateProfileBikeData(currentIds);
			}
			UpdateCurrentBikeData();
		}

		public void CheckNewBikeParts(bool reset)
		{
			// Parts are flagged as new only on a non-reset reload; a reset just records the
			// snapshot.
			if (!reset) {
				foreach (BikePartData part in _bikeParts) {
					if (!_checkedBikeParts.Contains(part)) {
						MarkAsUnviewed(part);
					}
				}
			}
			_checkedBikeParts.Clear();
			_bikeParts.ForEach(p => _checkedBikeParts.Add(p));
			// Equipped parts are always cleared from the new set.
			foreach (BikePartData part in currentBikeData.parts) {
				MarkAsViewed(part);
			}
		}

		private BikeData CreateProfileBikeData(IDictionary<BikePartType, string> ids)
		{
			var bikeData = new BikeData();
			foreach (BikePartType partType in DB.GetItems<BikePartType>()) {
				BikePartType type = partType;
				string partId = ArrayUtils.GetValue<BikePartType, string>(ids, type, null);
				// A part must match both the id and the part type.
				BikePartData part = LinqReplacement.FirstOrDefault<BikePartData>(_bikeParts,
					p => p.id == partId && p.partInfo.partType == type);
				if (part == null) {
					Debug.LogFormat("Missing {0} part: {1}", type.name, partId);
					// With no match, for example an empty stored id, a random owned part of that
					// type is used.
					part = ArrayUtils.RandomItem<BikePartData>(LinqReplacement.ToArray<BikePartData>(
						LinqReplacement.Where<BikePartData>(_bikeParts, p => p.partInfo.partType == type)));
				}
				bikeData.SetPart(part);
			}
			return bikeData;
		}

		public BikeData CreateRandomBikeData()
		{
			var bikeData = new BikeData();
			foreach (BikePartType partType in DB.GetItems<BikePartType>()) {
				BikePartType type = partType;
				BikePartData[] parts = LinqReplacement.ToArray<BikePartData>(
					LinqReplacement.Where<BikePartData>(_bikeParts, p => p.partInfo.partType == type));
				bikeData.SetPart(ArrayUtils.RandomItem<BikePartData>(parts));
			}
			return bikeData;
		}

		public void DisassemblePart(BikePartData partData)
		{
			ServerCommand command = GameServer.instance.CreateCommand(disassembleBikePartCommand);
			JsonBaseUtils.Set(command.data, "partId", partData.id);
			// Appended with +=; partsRemoved is raised only on a successful result, but rewards
			// are shown either way.
			command.callback += () => {
				if (ServerCommandUtils.GetResultFlag(command)) {
					CommonUtils.SafeInvoke(partsRemoved);
				}
				AppModules.GetInstance<Rewards>().ShowRewardDataFromCommand(command);
			};
			command.start.Invoke();
		}

		public void EquipParts(BikePartData[] parts)
		{
			ServerCommand command = GameServer.instance.CreateCommand(equipBikePartCommand);
			// Sends only ids, with no callback, so local bike data is not updated here.
			JsonBaseUtils.Set(command.data, "partIds", ArrayUtils.SelectArray<string, BikePartData>(parts, p => p.id));
			command.start.Invoke();
		}

		public void UpgradePart(BikePartData partData)
		{
			ServerCommand command = GameServer.instance.CreateCommand(upgradeBikePartCommand);
			JsonBaseUtils.Set(command.data, "partId", partData.id);
			// Assigned with =, replacing any earlier callback; a success clears the upgrade cache
			// entry for this part.
			command.callback = () => {
				if (ServerCommandUtils.GetResultFlag(command)) {
					AppModules.GetInstance<BikePartUpgradeDataCache>().ClearCacheForId(partData.id);
				}
			};
			command.start.Invoke();
		}

		public void UpdateCurrentBikeData()
		{
			currentBikeStats = BikeUtils.CalculateBikeStats(currentBikeData);
			// Sorted by name so the display order is stable.
			ArrayUtils.Sort<StatData>(currentBikeStats, s => s.statInfo.name);
			currentBikePerks = BikeUtils.CalculateBikePerks(currentBikeData);
			ArrayUtils.Sort<PerkData>(currentBikePerks, p => p.perkInfo.name);
			CommonUtils.SafeInvoke(bikeChanged);
		}

		public bool IsNew(BikePartData partData)
		{
			return _newPartIds.Contains(partData.id);
		}

		public void MarkAsUnviewed(BikePartData partData)
		{
			// Add returns false for an id already present, so duplicates don't trigger another
			// settings save.
			if (_newPartIds.Add(partData.id)) {
				partData.MarkAsChanged();
				GameUtils.SaveSettings(this, SaveNewParts);
			}
		}

		public void MarkAsViewed(BikePartData partData)
		{
			// Settings are saved only when the id was actually present.
			if (_newPartIds.Remove(partData.id)) {
				partData.MarkAsChanged();
				GameUtils.SaveSettings(this, SaveNewParts);
			}
		}

		public void SaveCurrentBike()
		{
			var changedParts = new List<BikePartData>();
			foreach (BikePartType partType in DB.GetItems<BikePartType>()) {
				BikePartData currentPart = currentBikeData.GetPart(partType);
				BikePartData profilePart = profileBikeData.GetPart(partType);
				// Compared as object references, which bypasses any overloaded ==; only part types
				// whose part differs from the profile bike are sent.
				if ((object)currentPart != (object)profilePart) {
					changedParts.Add(currentPart);
				}
			}
			// No command is sent when nothing changed.
			if (ArrayUtils.Any<BikePartData>(changedParts)) {
				EquipParts(changedParts.ToArray());
			}
		}
	}
}
