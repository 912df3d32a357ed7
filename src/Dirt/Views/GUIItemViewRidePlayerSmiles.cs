/*
 * Binds a ride player and shows their smile pack and how the unit's RideUnitSmiles have been used.
 * The component is looked up lazily and cached until OnClear, and sourceEnabled stays false while
 * it is missing. Static smile events from all units are filtered to this unit. A use raises
 * usedSmile only if a last smile is set, and a clear raises clearSmile only once it is unset, each
 * after a refresh.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewRidePlayerSmiles : GUIItemView
	{
		private RideUnitSmiles _smiles;

		public IRidePlayer player
		{
			get
			{
				return GetItem<IRidePlayer>();
			}
		}

		public RideUnit unit
		{
			get
			{
				return player.unit;
			}
		}

		public RidePlayerData playerData
		{
			get
			{
				return player.playerData;
			}
		}

		public SmileInfo[] smiles
		{
			get
			{
				// Without player data this returns an empty array instead of null.
				return (playerData != null) ? playerData.smilesPackInfo.smiles : ArrayUtils.EmptyArray<SmileInfo>();
			}
		}

		public RideUnitSmiles unitSmiles
		{
			get
			{
				this.CheckSmiles();
				return this._smiles;
			}
		}

		public bool hasSmilesToUse
		{
			get
			{
				return unitSmiles.currenUsages < unitSmiles.maxUsages;
			}
		}

		public SmileInfo lastUsedSmile
		{
			get
			{
				return unitSmiles.lastSmileUsage;
			}
		}

		public bool hasUsedSmile
		{
			get
			{
				return lastUsedSmile != null;
			}
		}

		public override bool sourceEnabled
		{
			get
			{
				return base.sourceEnabled && unitSmiles != null;
			}
		}

		private void CheckSmiles()
		{
			// A failed lookup leaves the field null, so a later read tries again.
			if (this._smiles == null && unit != null)
			{
				this._smiles = unit.GetComponent<RideUnitSmiles>();
			}
		}

		public event Action usedSmile;

		public event Action clearSmile;

		protected override void OnClear()
		{
			this._smiles = null;
		}

		private void OnEnable()
		{
			RideUnitSmiles.unitUsedSmile += this.OnUnitUsedSmile;
			RideUnitSmiles.unitClearSmile += this.OnUnitClearSmile;
		}

		private void OnDisable()
		{
			RideUnitSmiles.unitUsedSmile -= this.OnUnitUsedSmile;
			RideUnitSmiles.unitClearSmile -= this.OnUnitClearSmile;
		}

		private void OnUnitUsedSmile(RideUnitSmiles target)
		{
			if (this.unitSmiles == target && this.hasUsedSmile)
			{
				base.OnBehaviourUpdated();
				CommonUtils.SafeInvoke(this.usedSmile);
			}
		}

		private void OnUnitClearSmile(RideUnitSmiles target)
		{
			if (this.unitSmiles == target && !this.hasUsedSmile)
			{
				base.OnBehaviourUpdated();
				CommonUtils.SafeInvoke(this.clearSmile);
			}
		}
	}
}
