using System.Linq;

namespace Vellatix.Dirt
{
	/// <summary>
	/// Класс определяющий перевод всех счетчиков, указанных в массиве, в состояние "ноль".
	/// </summary>
	public class CheckCountersBecomeEmpty : CheckItemEvents<GameCounterInfo>
	{
		/// <summary>
		/// Массив целей. Приходящие значения данного массива будут использованы для вызова событий.
		/// </summary>
		public GameCounterInfo[] targets;

		///<inheritdoc />
		protected override bool FilterItem (GameCounterInfo item)
		{
			// Only counters listed in targets are watched; an empty or unset array means no
			// counter is ever checked.
			return targets.Contains (item);
		}

		///<inheritdoc />
		public override bool IsItemChanged (GameCounterInfo item)
		{
			// A counter counts as emptied at zero or below, so a negative count also fires the
			// event.
			return item.GetCount () <= 0;
		}
	}
}
