/*
 * Caches the completable item's entry on each item update. entry and completed read that cached
 * value, so both stay unset until the first update.
 */
namespace Vellatix.Dirt
{
	public class GUIItemViewCompletable : GUIDBItemView
	{
		ICompletableEntry _entry;

		public ICompletable info
		{
			get
			{
				return GetItem<ICompletable>();
			}
		}

		public ICompletableEntry entry
		{
			get
			{
				return _entry;
			}
		}

		public bool completed
		{
			get
			{
				return entry.completed;
			}
		}

		protected override void OnUpdateItem()
		{
			_entry = info.GetEntry();
		}
	}
}
