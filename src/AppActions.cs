/*
 * Builds each action tree from its AppActionInfo's prefab, parented under this object, and caches
 * the root per info so later calls reuse it. The one-argument StartAction is a non-silent start
 * with no args.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Module that builds each action tree once from its info's prefab, under this object, and
	/// starts it.
	/// </summary>
	public class AppActions : MonoBehaviour
	{
		readonly Dictionary<AppActionInfo, AppActionRoot> _actions = new Dictionary<AppActionInfo, AppActionRoot>();

		public AppActionRoot GetAction(AppActionInfo info)
		{
			if (info == null)
			{
				return null;
			}

			AppActionRoot root;
			// A cached root that was destroyed compares equal to null, so the tree is instantiated
			// again and replaces the cache entry.
			if (!_actions.TryGetValue(info, out root) || root == null)
			{
				root = DBUtils.InstantiatePrefab<AppActionRoot>(info, transform);
				if (root == null)
				{
					Debug.LogError("No action tree for " + info.name);
					return null;
				}
				root.actionInfo = info;
				root.InitAction();
				_actions[info] = root;
			}
			return root;
		}

		public void StartAction(AppActionInfo info)
		{
			StartAction(info, false, null);
		}

		public void StartAction(AppActionInfo info, bool silent, object[] args)
		{
			var root = GetAction(info);
			if (root != null)
			{
				root.StartAction(silent, args);
			}
		}
	}
}
