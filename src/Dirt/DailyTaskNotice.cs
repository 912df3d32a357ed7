/*
 * Shows one notice for each daily task whose DailyTasks entry has a reward. Because updateByTime
 * is true, the count is rechecked as time passes.
 */
using UnityEngine;

using Vellatix.Dirt;

namespace Vellatix.Dirt
{
	public class DailyTaskNotice:ItemNotice
	{
		public override bool updateByTime
		{
			get
			{
				return true;
			}
		}

		public override int GetNoticesCount(DBItem item)
		{
			DailyTaskInfo task=(DailyTaskInfo)item;
			DailyTaskEntry entry=AppModules.GetInstance<DailyTasks>().GetTaskEntry(task);
			if(!entry.hasReward)
			{
				return 0;
			}
			return 1;
		}
	}
}
