/*
 * Points the sibling PlacementWidget's anchor and size sources at the parent transform whenever
 * that parent carries a UIWidget, and clears both sources otherwise. FindComponents must run
 * before UpdatePlacement so the widget reference is set.
 */
namespace Vellatix.Dirt
{
	using UnityEngine;

	[RequireComponent(typeof (PlacementWidget))]
	public class LocalContextPlacementLink : PlacementUnit
	{
		#region Variables

		private PlacementWidget _localPlacement;

		#endregion
		#region PlacementUnit

		public override void FindComponents ()
		{
			this._localPlacement = this.GetComponent<PlacementWidget>();
		}

		public override void UpdatePlacement ()
		{
			Transform parent = this.transform.parent;
			if(parent != null && parent.GetComponent<UIWidget>() != null)
			{
				this._localPlacement.anchorSource = parent;
				this._localPlacement.sizeSource = parent;
			}
			else
			{
				this._localPlacement.anchorSource = null;
				this._localPlacement.sizeSource = null;
			}

			// Runs after both sources are reassigned, in either branch.
			this._localPlacement.FindComponents();
		}

		#endregion
	}
}
