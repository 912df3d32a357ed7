/*
 * Checks every frame whether any enabled, visible NGUI panel with widgets sits at or above the
 * configured depth. It notifies bindings when that answer flips. It runs in edit mode too, but
 * notifications are sent only while playing.
 */
namespace Vellatix.Dirt
{
	using Vellatix.Binding;
	using UnityEngine;

	[ExecuteInEditMode]
	public class NGUIHasOverlay : DataSource
	{
		#region Variables

		public int depth;
		private bool _hasOverlay;

		#endregion
		#region Properties

		public bool hasOverlay { get { return this._hasOverlay; } }

		#endregion
		#region Unity methods

		private void Update()
		{
			bool lastState = this._hasOverlay;
			this._hasOverlay = this.CheckOverlay();

			// In the editor the state is still tracked, but no data-change is raised.
			if(lastState != this._hasOverlay && Application.isPlaying)
			{
				this.OnDataChanged();
			}
		}

		#endregion
		#region Methods

		public bool CheckOverlay()
		{
			for(int i = 0; i < UIPanel.list.Count; i++)
			{
				UIPanel panel = UIPanel.list[i];
				if(IsPanelHasOverlay(panel, this.depth))
				{
					return true;
				}
			}
			
			return false;
		}

		public static bool IsPanelHasOverlay(UIPanel panel, int depth)
		{
			// All four conditions are required, e.g. with depth 10, an enabled panel at depth 12
			// with alpha 0.3 and one widget counts, but the same panel at alpha 0 does not.
			return panel.depth >= depth && panel.enabled && panel.alpha > 0f && panel.widgets.Count > 0;
		}

		#endregion
	}
}
