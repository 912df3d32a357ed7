/*
 * Runs child AppActions one after another, starting each only after the previous one stops
 * reporting executed. Init sorts the children by object name, so names set the order, e.g.
 * "01_Intro" runs before "02_Reward".
 */
namespace Vellatix.Dirt.Actions
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class ActionsQueue : AppActionCoroutine
    {
        private AppAction[] _actions;

        protected override IEnumerator C_Action()
        {
            foreach (AppAction action in this._actions)
            {
                action.StartAction();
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
