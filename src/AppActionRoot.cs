using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Top of an action tree: runs its child actions (direct children, in name order) one after
	/// another, and holds the args the tree was started with.
	/// </summary>
	public class AppActionRoot : AppAction
	{
		static readonly object[] EmptyArgs = new object[0];

		[SerializeField]
		AppActionInfo _info;

		AppAction[] _actions = new AppAction[0];
		bool _executed;
		object[] _args = EmptyArgs;

		public AppActionInfo actionInfo
		{
			get { return _info; }
			internal set { _info = value; }
		}

		public object[] args
		{
			get { return _args; }
		}

		public override bool executed
		{
			get { return _executed; }
		}

		public override bool canStart
		{
			get
			{
				foreach (var action in _actions)
				{
					if (!action.canStart)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Initializes every action of the tree, this one first.
		/// </summary>
		protected override void Init()
		{
			var actions = new List<AppAction>();
			foreach (Transform child in transform)
			{
				var action = child.GetComponent<AppAction>();
				if (action != null)
				{
					actions.Add(action);
				}
			}
			actions.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
			_actions = actions.ToArray();

			foreach (var action in GetComponentsInChildren<AppAction>(true))
			{
				if (action != this)
				{
					action.InitAction();
				}
			}
		}

		/// <summary>
		/// A silent start is not logged when refused; args reach the actions as root.args.
		/// </summary>
		public void StartAction(bool silent, object[] args)
		{
			InitAction();
			_args = args ?? EmptyArgs;
			if (CheckStart(!silent))
			{
				ForseStart();
			}
		}

		protected override void OnStartAction()
		{
			StopAllCoroutines();
			StartCoroutine(C_Execute());
		}

		IEnumerator C_Execute()
		{
			_executed = true;
			foreach (var action in _actions)
			{
				action.StartAction();
				while (action.executed)
				{
					yield return null;
				}
			}
			_executed = false;
		}
	}
}
