/*
 * Holds one bike's configuration: the model, its upgrade, its style, and its parts with per-part
 * upgrade masks. It can be encoded to and decoded from JSON-style dictionaries. Every setter that
 * changes a value recomputes the cached attributes and bikePower, then raises the static
 * dataChanged event, which visual Bike instances listen to. The setters reject items that belong
 * to another bike. Owned part instances in parts are kept separately and do not feed the attribute
 * totals.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Vellatix.Json;

using UnityEngine;

namespace Vellatix.Dirt
{
	public class BikeData: IJsonCoding, IBikeAttributable
	{
		#region DATA EVENTS
		public static event Action<BikeData> dataChanged;
		#endregion

		#region FIELDS
		private BikeInfo _info;

		private BikeUpgradeInfo _upgradeInfo;
		private BikeStyleInfo _styleInfo;

		private readonly List<AttributeValueData> _attributes = new List<AttributeValueData>();

		private readonly List<BikePartInfo> _parts = new List<BikePartInfo>();
		private readonly List<BikePartData> _partDatas = new List<BikePartData>();
		/// <summary>
		/// Upgrade mask for each entry of _parts, matched by index.
		/// </summary>
		private readonly List<int> _partsUpgrade = new List<int>();

		private int _bikePower;
		#endregion

		#region PROPERTIES
		public BikeInfo info
		{
			get { return _info; }
		}

		public BikeUpgradeInfo upgradeInfo
		{
			get { return _upgradeInfo; }
			set { SetUpgrade(value); }
		}

		public BikeStyleInfo styleInfo
		{
			get { return _styleInfo; }
			set { SetStyle(value); }
		}

		public ReadOnlyCollection<int> partsUpgrade
		{
			get { return _partsUpgrade.AsReadOnly(); }
		}

		public ReadOnlyCollection<BikePartInfo> partInfos
		{
			get { return _parts.AsReadOnly(); }
		}

		/// <summary>
		/// The owned part instances fitted to this bike (the parts menu), one per part kind.
		/// </summary>
		public List<BikePartData> parts
		{
			get { return _partDatas; }
		}

		public List<StatData> stats
		{
			get { return new List<StatData>(BikeUtils.CalculateBikeStats(this)); }
		}

		public List<PerkData> perks
		{
			get { return new List<PerkData>(BikeUtils.CalculateBikePerks(this)); }
		}

		IEnumerable<AttributeValueData> IAttributable.attributes
		{
			get { return _attributes.AsReadOnly(); }
		}

		public AttributeValueData[] attributes
		{
			get { return _attributes.ToArray(); }
		}

		public int bikePower
		{
			get { return _bikePower; }
		}

		/// <summary>
		/// Level of detail of the materials of the bike's models.
		/// </summary>
		public int materialLod { get; set; }
		#endregion

		#region INIT
		public BikeData()
		{
		}

		/// <summary>
		/// Uses the first style listed for the bike, whereas Decode falls back to GetDefaultStyle.
		/// </summary>
		public BikeData(BikeInfo info) : this(info, info.GetDefaultUpgrade(), info.GetStyles().First(), info.GetDefaultParts())
		{
		}

		public BikeData(BikeInfo info, BikeStyleInfo styleInfo) : this(info, info.GetDefaultUpgrade(), styleInfo, info.GetDefaultParts())
		{
		}

		public BikeData(BikeInfo info, BikeStyleInfo styleInfo, IEnumerable<BikePartInfo> parts) : this(info, info.GetDefaultUpgrade(), styleInfo, parts, new int[0])
		{
		}

		public BikeData(BikeInfo info, BikeUpgradeInfo upgradeInfo, BikeStyleInfo styleInfo, IEnumerable<BikePartInfo> parts)  : this(info, upgradeInfo, styleInfo, parts, new int[0])
		{
		}

		public BikeData(BikeInfo info, BikeUpgradeInfo upgradeInfo, BikeStyleInfo styleInfo, IEnumerable<BikePartInfo> parts, IEnumerable<int> partsUpgrade)
		{
			_info = info;
			_upgradeInfo = upgradeInfo;
			_styleInfo = styleInfo;

			_parts.SetItems(parts);
			_partsUpgrade.SetItems(partsUpgrade);

			RefreshAttributes();
		}
		#endregion

		#region JSON
		public void Decode(IDictionary<string, object> hash)
		{
			_info = hash.GetDBItem<BikeInfo>("info");
			// info must be decoded first, because the fallback upgrade and style come from it.
			_upgradeInfo = hash.GetDBItem("upgrade", _info.GetDefaultUpgrade());
			_styleInfo = hash.GetDBItem("style", _info.GetDefaultStyle());

            _parts.SetItems(hash.GetEnumerable<BikePartInfo>(JsonValuesUtils.ConvertToDBItem<BikePartInfo>, "parts"));
            _partsUpgrade.SetItems(hash.GetEnumerable<int>(JsonValuesUtils.ConvertToInt32, "upgrades"));

			// Decoding does not raise dataChanged.
			RefreshAttributes();
		}

		public void Encode(IDictionary<string, object> hash)
		{
			hash.Set("info", _info);
			hash.Set("upgrade", _upgradeInfo);
			hash.Set("style", _styleInfo);

			hash.Set<BikePartInfo>(JsonValuesUtils.ConvertFromDBItem, "parts", _parts);
			hash.Set("upgrades", _partsUpgrade);
		}
		#endregion

		#region PARTS
		public BikePartData GetPart(BikePartType type)
		{
			return _partDatas.FirstOrDefault(p => p.partInfo.partType == type);
		}

		/// <summary>
		/// Fits an owned part in place of the one of the same kind, or adds it.
		/// </summary>
		public void SetPart(BikePartData part)
		{
			// Parts are matched by partType, so at most the first match is replaced. Fitting the
			// same instance again returns without raising the event.
			var index = _partDatas.FindIndex(p => p.partInfo.partType == part.partInfo.partType);
			if (index >= 0 && _partDatas[index] == part)
				return;
			if (index >= 0)
				_partDatas[index] = part;
			else
				_partDatas.Add(part);

			// Raises dataChanged without RefreshAttributes, since _partDatas do not enter the
			// totals.
			if (dataChanged != null)
				dataChanged(this);
		}

		public BikePartInfo GetPart(BikePartTypeInfo type)
		{
			return _parts.FirstOrDefault(p => p.type == type);
		}

		public void SetPart(BikePartInfo part)
		{
			CheckBike(part.bike);
			bool changed = false;

			for (int i = 0; i < _parts.Count; i++)
			{
				// Replaces every entry of the same type but never adds one. A part whose type is
				// absent leaves the data unchanged and raises nothing.
				if (_parts[i].type == part.type && _parts[i] != part)
				{
					_parts[i] = part;
					changed = true;
				}
			}

			if (changed)
				Changed();
		}
		#endregion

		#region UPGRADES
		public void SetUpgrade(BikeUpgradeInfo upgrade)
		{
			CheckBike(upgrade.bike);

			if (_upgradeInfo != upgrade)
			{
				_upgradeInfo = upgrade;
				Changed();
			}
		}
		#endregion

		#region STYLES
		public void SetStyle(BikeStyleInfo style)
		{
			CheckBike(style.bike);

			if (_styleInfo != style)
			{
				_styleInfo = style;
				Changed();
			}
		}
		#endregion

		#region UTILS
		public BikeData Clone()
		{
			// Starts from the default configuration, then overwrites it. The owned part instances
			// in parts are not carried over.
			var clone = new BikeData(info);
			clone._upgradeInfo = _upgradeInfo;
			clone._styleInfo = _styleInfo;

			clone._parts.SetItems(_parts);
			clone._partsUpgrade.SetItems(_partsUpgrade);

			clone.RefreshAttributes();
			return clone;
		}

		public bool HasChanges(BikeData other)
		{
			// Compares the same fields that Encode writes; order matters for both lists.
			return _info != other._info || 
				   _styleInfo != other._styleInfo || _upgradeInfo != other._upgradeInfo ||
				   !_parts.SequenceEqual(other._parts) || !_partsUpgrade.SequenceEqual(other._partsUpgrade);
		}

		private void Changed()
		{
			RefreshAttributes();

			if (dataChanged != null)
				dataChanged(this);
		}

		private void RefreshAttributes()
		{
			// Power is base plus upgrade plus each part plus each slot that the part's mask
			// yields. For example, base 100, upgrade 20 and parts 5 and 7 with no slots give 132.
			_bikePower = info.bikePower;

			_attributes.SetItems(info.attributes.Select(d => new AttributeValueData
			{
				attributeInfo = d.attributeInfo, 
				attributeValue = d.attributeValue,
			}));

			_bikePower += upgradeInfo.bikePower;
			_attributes.AddAttributes(upgradeInfo);

			var bikeProfile = AppModules.GetInstance<ProfileBikes>();

			for (int i = 0; i < _parts.Count; i++)
			{
				var partInfo = _parts[i];

				_bikePower += partInfo.bikePower;
				_attributes.AddAttributes(partInfo);

				var slotsInfo = _parts[i].next;

				// Slot bonuses are skipped when the part has no next info or when no ProfileBikes
				// module is available.
				if (slotsInfo == null || bikeProfile == null)
					continue;

				var slotEntry = bikeProfile.GetBikePartEntry(slotsInfo);
				// A missing mask entry reads as 0, because _partsUpgrade may be shorter than
				// _parts.
				int slotMask = _partsUpgrade.ElementAtOrDefault(i);

				foreach (var slot in slotEntry.GetSlotsByMask(slotMask))
				{
					_bikePower += slot.bikePower;
					_attributes.AddAttributes(slot);
				}
			}
		}

		private void CheckBike(BikeInfo bikeInfo)
		{
			// Thrown before any comparison, so a foreign item fails even if it equals the current
			// value.
			if (info != bikeInfo)
				throw new UnityException("Wrong bike: " + bikeInfo + "/" + info);
		}
		#endregion
	}
}
