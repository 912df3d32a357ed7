/*
 * Shows a game counter's value. The counter object is resolved when an item is bound, and the view
 * refreshes only when that counter's change event fires.
 */
using Vellatix.CMath;

namespace Vellatix.Dirt
{
	public class GUIItemViewGameCounterInfo : GUIDBItemView
	{
		private GameCounter _counter;
		private CountPrint _print;

		public GameCounterInfo counterInfo { get { return GetItem<GameCounterInfo>(); } }
		public GameCounter counter { get { return _counter; } }
		
		public int count { get { return counter.count; } }
		
		/// <summary>
		/// Falls back to plain integer text when the counter has no CountPrint component.
		/// </summary>
		public string countTitle { get { return _print != null ? _print.Print(count) : count.ToString(); } }

		private void OnEnable()
		{
			GameCounter.counterChanged += OnCounterChanged;
		}
		
		private void OnDisable()
		{
			GameCounter.counterChanged -= OnCounterChanged;
		}
		
		protected override void OnUpdateItem()
		{
			// This runs once per bound item, and count and countTitle read _counter, so they
			// depend on it having run.
			_counter = GameCountersUtils.GetCounter(counterInfo);
			_print = _counter.GetComponent<CountPrint>();
			
		}
		
		private void OnCounterChanged(GameCounterInfo info)
		{
			if (info == item)
				OnBehaviourUpdated();
		}
	}
}
