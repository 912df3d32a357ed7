/*
 * Runs every child AppAction at once and finishes only after all of them have stopped reporting
 * executed. Init collects the children once, skips transforms without an AppAction and sorts the
 * rest by object name.
 */
namespace Vellatix.Dirt.Actions
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class ActionsGroup : AppActionCoroutine
    {
        private AppAction[] _actions;

        protected override IEnumerator C_Action()
        {
            foreach (AppAction action in this._actions)
            {
                action.StartAction();
            }
            // Waiting in turn still ends only when all actions are done; an action that has
            // already finished is passed over without yielding a frame.
            foreach (AppAction action in this._actions)
            {
                while (action.executed)
                {
                    yield return 0;
                }
            }
        }

        protected override void Init()
        {
            this._actions = ArrayUtils.ToArraySorted<AppAction>(ArrayUtils.SelectNotNull<Transform, AppAction>(TransformUtils.GetChildren(base.transform), delegate (Transform t) {
                return t.GetComponent<AppAction>();
            }), a => a.name);
        }
    }
}
