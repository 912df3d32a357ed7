/*
 * Holds the selected play mode for a mode picker, saving and restoring it through the view's data
 * hash and falling back to a serialized default when shown with nothing selected.
 */
using System.Linq;
using UnityEngine;
using Vellatix.Json;

using MelonyUtils = Vellatix.Dirt.LinqReplacement;

namespace Vellatix.Dirt
{
	public class GUIViewPlayModes : GUIView
	{
		[SerializeField]
		private PlayModeInfo _defaultMode;

		public PlayModeInfo selectedMode
		{
			get; private set;
		}

		public PlayModeInfo[] modes
		{
			get { return DB.GetItems<PlayModeInfo>().Where(m => m.enabled).ToArraySorted(m => m.priority); }
		}

		public override void OnLoadData(Hash hash)
		{
			selectedMode = hash.GetDBItem<PlayModeInfo>("mode");
		}

		public override void OnSaveData(Hash hash)
		{
			hash.Set("mode", selectedMode);
		}

		protected override void OnShow()
		{
			selectedMode = selectedMode ?? _defaultMode;
		}

		protected override void OnHide()
		{
			// Clearing on hide lets the next OnShow fall back to the default unless a mode is set
			// before it.
			selectedMode = null;
		}

		public void SetMode(PlayModeInfo item)
		{
			if (selectedMode != item && item != null)
			{
				selectedMode = item;
				OnBehaviourUpdated();
			}
		}
	}
}
