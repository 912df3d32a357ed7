/*
 * For the grind point in the first root argument, starts the attempts action and yields frames
 * while its executed flag is set, then runs the success action the same way only if the entry has
 * enough attempts.
 */
using System.Collections;
using System.Collections.Generic;
using Vellatix.Dirt;

namespace Vellatix.Dirt.Actions {
	public class AppActionGetGrindPointAttempts : AppActionCoroutine {
		[NotNullField]
		public AppAction getAttemptsAction;

		[NotNullField]
		public AppAction successAction;

		protected override IEnumerator C_Action() {
			var item = (GrindPointInfo)root.args[0];
			var entry = (GrindPointEntry)item.GetEntry();
			
			getAttemptsAction.StartAction();
			while (getAttemptsAction.executed) {
				yield return null;
			}

			if (entry.HasEnoughAttempts()) {
				successAction.StartAction();
				while (successAction.executed) {
					yield return null;
				}
			}
		}
	}
}
