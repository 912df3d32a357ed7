/*
 * Delays showing a root object by a configured time each time the view is shown. Once data has
 * been loaded into the view, it shows the root immediately instead.
 */
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class GUIViewRideDelay : GUIView
	{
		[SerializeField]
		private GameObject _root;

		[SerializeField]
		private float _time;

		/// <summary>
		/// Nothing in this class clears this flag, so after OnLoadData every later OnShow skips the
		/// delay.
		/// </summary>
		private bool _noDelay = false;

		#region Overrides

		protected override void OnShow ()
		{
			if (_root == null)
			{
				Debug.LogError("No root");
				return;
			}

			if (_noDelay)
			{
				GameObjectUtils.ChangeActive(_root, true);
				return;
			}
			else
			{
				// The root is hidden first so the delay starts from a hidden state.
				GameObjectUtils.ChangeActive(_root, false);
			}

			this.WaitTime(_time, () =>
			{
				GameObjectUtils.ChangeActive(_root, true);
			});
		}

		protected override void OnHide ()
		{
			
		}

		public override void OnLoadData(Hash hash)
		{
			// The hash contents are ignored; loading any data only turns off the delay.
			_noDelay = true;
		}

		#endregion
	}
}
