/*
 * Binds a daily task definition to its live progress entry from the DailyTasks module, and
 * refreshes the view when tasks time out or when this task's own counter changes.
 */
namespace Vellatix.Dirt
{
	public class GUIItemViewDailyTaskInfo : GUIDBItemView
	{
		public DailyTaskInfo taskInfo { get { return GetItem<DailyTaskInfo>(); } }
		/// <summary>
		/// Looked up again on every read rather than cached, so it follows whatever entry the
		/// module holds after a task reset.
		/// </summary>
		public DailyTaskEntry taskEntry { get { return AppModules.GetInstance<DailyTasks>().GetTaskEntry(taskInfo); } }
		
		public int currentValue { get { return taskEntry.count; } }
		public int targetValue { get { return taskInfo.targetCount; } }
		
		public bool completed { get { return taskEntry.completed; } }
		public bool rewarded { get { return taskEntry.rewarded; } }
		
		/// <summary>
		/// True only between completion and claiming: completed and not yet rewarded.
		/// </summary>
		public bool hasReward { get { return completed && !rewarded; } }
		
		private void OnEnable()
		{
			DailyTasks.tasksTimeout += this.OnBehaviourUpdated;
			GameCounter.counterChanged += OnCounterChanged;
		}
		
		private void OnDisable()
		{
			DailyTasks.tasksTimeout -= OnBehaviourUpdated;
			GameCounter.counterChanged -= OnCounterChanged;
		}
		
		private void OnCounterChanged(GameCounterInfo info)
		{
			if (taskInfo.counterInfo == info)
				OnBehaviourUpdated();
		}
		
		public void ClaimReward()
		{
			AppModules.GetInstance<DailyTasks>().ClaimReward(taskInfo);
		}
	}
}
