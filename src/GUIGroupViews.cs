using System;
using System.Collections.Generic;
using Vellatix.Binding;

namespace Vellatix
{
	/// <summary>
	/// Owns the views under it that have no nearer group; a form or a local context.
	/// </summary>
	public abstract class GUIGroupViews : DataSource
	{
		public GUIView[] views
		{
			get
			{
				var result = new List<GUIView>();
				foreach (var view in GetComponentsInChildren<GUIView>(true))
				{
					if (view.parent == this)
					{
						result.Add(view);
					}
				}
				return result.ToArray();
			}
		}

		public void SendMessageToViews(Action<GUIView> message)
		{
			foreach (var view in views)
			{
				message(view);
			}
		}

		/// <summary>
		/// The group's enabled state decides its views', so they are told as well.
		/// </summary>
		public void OnBehaviourUpdated()
		{
			OnDataChanged();
			SendMessageToViews(v => v.OnBehaviourUpdated());
		}
	}
}
