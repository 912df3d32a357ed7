/*
 * A group of views created for a local context that forwards parameters and show/hide calls to all
 * of its views. Its enabled state follows the assigned parent group, and assigning a parent
 * refreshes bindings.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUILocalContext : GUIGroupViews
	{
		GUIGroupViews _parent;

		public GUIGroupViews parent
		{
			get
			{
				return _parent;
			}

			set
			{
				_parent = value;
				// sourceEnabled and parentInfo depend on the parent, so bindings are refreshed
				// when it changes.
				OnBehaviourUpdated();
			}
		}

		public GUILocalContextInfo info
		{
			get
			{
				return this.GetDBItem<GUILocalContextInfo>();
			}
		}

		public DBItem parentInfo
		{
			get
			{
				return _parent.GetDBItem<DBItem>();
			}
		}

		public override bool sourceEnabled
		{
			get
			{
				// Without a parent the context is treated as disabled.
				return _parent != null && _parent.sourceEnabled;
			}
		}

		public void SetViewsParams(object[] args)
		{
			// Null or empty arguments leave the views untouched, with no OnParams and no Refresh.
			if(args != null && args.Length > 0)
			{
				// Every view receives its parameters before any view refreshes, so a refresh never
				// sees a sibling without parameters.
				SendMessageToViews(v => 
				{
					v.OnParams(args);
				});

				SendMessageToViews(v => 
				{
					v.Refresh();
				});
			}
		}

		public void Show()
		{
			SendMessageToViews(v => 
			{
				v.Show();
			});
		}

		public void Hide()
		{
			SendMessageToViews(v => 
			{
				v.Hide();
			});
		}
	}
}
