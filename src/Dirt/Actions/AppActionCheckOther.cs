/*
 * Starts the wrapped action and waits while it reports executed, unless the action identified by
 * other exists and is already executed, in which case it ends at once.
 */
namespace Vellatix.Dirt.Actions
{
    using System.Collections;
    using UnityEngine;

    public class AppActionCheckOther : AppActionCoroutine
    {
        public AppAction action;
        public AppActionInfo other;

        protected override IEnumerator C_Action()
        {
            // If no action is found for other, it counts as not executed and the wrapped action
            // runs.
            AppActionRoot otherAction = AppModules.GetInstance<AppActions>().GetAction(this.other);
            if ((otherAction != null) && otherAction.executed)
            {
                yield break;
            }
            this.action.StartAction();
            while (this.action.executed)
            {
                yield return 0;
            }
        }
    }
}
