using UnityEngine;
using Vellatix.Binding;
using Vellatix.Json;

namespace Vellatix
{
	/// <summary>
	/// A data source for the widgets under it. It belongs to the nearest GUIGroupViews above it
	/// (its parent, usually a form), which shows and hides it; a view without one shows itself at
	/// Start, as does one created under an already enabled parent. Receivers read it only while it
	/// is showed.
	/// </summary>
	public abstract class GUIView : DataSource
	{
		GUIGroupViews _parent;
		bool _parentFound;

		public bool showed { get; private set; }

		public GUIGroupViews parent
		{
			get
			{
				if (!_parentFound)
				{
					_parentFound = true;
					for (var t = transform; t != null && _parent == null; t = t.parent)
					{
						_parent = t.GetComponent<GUIGroupViews>();
					}
				}
				return _parent;
			}
		}

		public override bool sourceEnabled
		{
			get { return showed && (parent == null || parent.sourceEnabled); }
		}

		protected virtual void Start()
		{
			if (!showed && (parent == null || parent.sourceEnabled))
			{
				Show();
			}
		}

		/// <summary>
		/// Showing a showed view only refreshes it.
		/// </summary>
		public void Show()
		{
			if (showed)
			{
				Refresh();
				return;
			}

			showed = true;
			OnShow();
			OnBehaviourUpdated();
		}

		public void Hide()
		{
			if (!showed)
			{
				return;
			}

			showed = false;
			OnHide();
			OnBehaviourUpdated();
		}

		/// <summary>
		/// Does nothing while hidden; the next show reads everything anew.
		/// </summary>
		public void Refresh()
		{
			if (!showed)
			{
				return;
			}

			OnRefresh();
			OnBehaviourUpdated();
		}

		/// <summary>
		/// Tells the bound receivers to read the view again.
		/// </summary>
		public void OnBehaviourUpdated()
		{
			OnDataChanged();
		}

		/// <summary>
		/// The arguments the form was shown with (never empty).
		/// </summary>
		public virtual void OnParams(params object[] args)
		{
		}

		/// <summary>
		/// Save and load the view's state while its frame waits in the back stack.
		/// </summary>
		public virtual void OnSaveData(Hash hash)
		{
		}

		public virtual void OnLoadData(Hash hash)
		{
		}

		protected virtual void OnShow()
		{
		}

		protected virtual void OnHide()
		{
		}

		protected virtual void OnRefresh()
		{
		}

		public T GetOwner<T>() where T : Component
		{
			return GetComponentInParent<T>();
		}

		/// <summary>
		/// The info of the form this view is in, or null.
		/// </summary>
		public T GetOwnerItem<T>() where T : DBItem
		{
			var form = GetOwner<GUIFormBase>();
			return form != null ? form.formInfo as T : null;
		}
	}
}
