namespace Vellatix
{
	/// <summary>
	/// A view of one item, set by a list, by code or by the first argument of its form.
	/// </summary>
	public abstract class GUIItemView : GUIView
	{
		object _item;

		public object item
		{
			get { return _item; }
			set
			{
				if (!Equals(_item, value))
				{
					if (_item != null)
					{
						OnClear();
					}

					_item = value;

					if (_item != null)
					{
						OnUpdateItem();
					}
				}
				OnBehaviourUpdated();
			}
		}

		/// <summary>
		/// Disabled while no item is bound, so receivers reading the item's members can assume it is set.
		/// </summary>
		public override bool sourceEnabled
		{
			get { return _item != null && base.sourceEnabled; }
		}

		public T GetItem<T>()
		{
			return _item is T ? (T)_item : default(T);
		}

		public override void OnParams(params object[] args)
		{
			item = args[0];
		}

		protected virtual void OnUpdateItem()
		{
		}

		/// <summary>
		/// Runs before the item is replaced or removed.
		/// </summary>
		protected virtual void OnClear()
		{
		}
	}
}
