/*
 * Lists every daily task with its live entry, captured when the view is shown, and refreshes when
 * tasks time out.
 */
using Vellatix.Collections;

namespace Vellatix.Dirt
{
	public class GUIViewDailyTasks : GUIView
	{
		private DailyTasks _module;
		private DailyTaskEntry[] _tasks;
		
		public float leftSeconds { get { return _module.leftSeconds; } }
		
		public SelectionCollection<DailyTaskInfo> tasks
		{
			get
			{
				// Re-sorted in place on every read, in descending CompareTo order.
				_tasks.Sort((a, b) => -a.CompareTo(b));
				return _tasks.ToSelectionCollection(t => t.info);
			}
		}
		
		protected override void OnShow()
		{
			_module = AppModules.GetInstance<DailyTasks>();
			_tasks = DB.GetItems<DailyTaskInfo>().SelectArray(i => _module.GetTaskEntry(i));
		}
		
		private void OnEnable()
		{
			DailyTasks.tasksTimeout += this.OnBehaviourUpdated;
		}
		
		private void OnDisable()
		{
			DailyTasks.tasksTimeout -= this.OnBehaviourUpdated;
		}
	}
}
