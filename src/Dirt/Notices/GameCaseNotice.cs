/*
 * Shows one notice for each case whose GameCases entry has no wait left before the next attempt.
 * Because updateByTime is true, it rechecks as time passes.
 */
using UnityEngine;

namespace Vellatix.Dirt.Notices
{
	public class GameCaseNotice:ItemNotice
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
			CaseInfo caseInfo=(CaseInfo)item;
			GameCaseEntry entry=AppModules.GetInstance<GameCases>().GetCaseEntry(caseInfo);
			if(entry.secondsToNextAttempt>0)
			{
				return 0;
			}
			return 1;
		}
	}
}
