/*
 * Creates one entry per tutorial ranked level and reloads each one from profile data.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	/// <summary>
	/// Модуль обучающих соревнований
	/// </summary>
	public class TutorialRankedLevels : PlayableModule<TutorialRankedLevelInfo, TutorialRankedLevelEntry> {
		public GUIFrameInfo menuFrameInfo;

		protected override void Init() {
			foreach(var i in DB.GetItems<TutorialRankedLevelInfo>())
				AddItemEntry(new TutorialRankedLevelEntry(i));
		}
		
		/// <summary>
		/// Leaving a tutorial ride always opens the configured menu frame; the returned coroutine
		/// lets callers wait for it.
		/// </summary>
		public override Coroutine ExitFromRide(TutorialRankedLevelInfo item) {
			return AppModules.GetInstance<GUIGame>().ShowMenu(menuFrameInfo);
		}

		public override void Reload(bool reset, ServerProfileData data) {
			// The reset flag is not used.
			entries.ForEach(e => e.Reload(data));
		}
	}
}
