/*
 * Data source for one case slot. Setting slotInfo notifies bindings, and the source counts as
 * enabled only while a slot is assigned and the base condition holds.
 */
namespace Vellatix.Dirt
{
	using Vellatix.Binding;
	using UnityEngine;

	public class HangarCaseSlot : DataSource
	{
		public GameObject emptyPrefab;

		private GameCaseSlotInfo _slotInfo;

		public GameCaseSlotInfo slotInfo
		{
			get { return this._slotInfo; }
			set
			{
				this._slotInfo = value;
				this.OnDataChanged();
			}
		}

		#region DataSource

		public override bool sourceEnabled
		{
			get { return base.sourceEnabled && this._slotInfo != null; }
		}

		#endregion
	}
}
