/*
 * View wrapper over any IQuestData that derives timing, progress and completion from its dates and
 * step counts.
 */
using UnityEngine;
using System;

namespace Vellatix.Dirt.Views {
	public class GUIItemViewIQuestData : GUIItemView {
		
		public DateTime startedAt { get { return questData.startedAt; } }
		public float secondsBeforeStart { get { return questData.GetSecondsBeforeStart(); } }
		public bool started { get { return questData.IsStarted(); } }
		
		public DateTime finishedAt { get { return questData.finishedAt; } }
		public float secondsBeforeFinish { get { return questData.GetSecondsBeforeFinish(); } }
		public bool finished { get { return questData.IsFinished(); } }
		
		public int totalSteps { get { return questData.totalSteps; } }
		public int currentSteps { get { return questData.currentSteps; } }
		
		/// <summary>
		/// InverseLerp clamps to the 0 to 1 range; e.g. 3 of 8 steps gives 0.375, shown as 37
		/// percent, and totalSteps 0 gives 0.
		/// </summary>
		public float progress { get { return Mathf.InverseLerp(0, totalSteps, currentSteps); } }
		public int progressPercent { get { return Mathf.FloorToInt(progress * 100); } }
		/// <summary>
		/// Complete once currentSteps reaches totalSteps, since the clamped progress tops out at 1;
		/// with totalSteps 0 it is never complete.
		/// </summary>
		public bool completed { get { return progress >= 1; } }
		public GameCaseInfo reward { get { return questData.reward; } }
		public QuestTypeInfo questType { get { return questData.questType; } }
		
		public IQuestData questData { get { return GetItem<IQuestData>(); } }
	} // class GUIItemViewIQuestData
} // namespace Vellatix.Dirt.Views
