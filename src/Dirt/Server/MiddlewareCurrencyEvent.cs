/*
 * Snapshots the count of every currency before a command runs, keyed by the command's guid. After
 * the command finishes, it raises currencyChanged once for each currency whose count moved, giving
 * the difference.
 */
using System;
using System.Collections.Generic;
using Vellatix.Server;

namespace Vellatix.Dirt.Server
{
	/// <summary>
	/// Compares every currency before and after a command and tells listeners of each change
	/// (count is the difference: positive earned, negative spent).
	/// </summary>
	public class MiddlewareCurrencyEvent : ServerMiddleware
	{
		public class ResourceChangeData
		{
			public ServerCommand command;
			public GameServerCommandInfo commandInfo;
			public GameCurrencyInfo currency;
			public int count;
		}

		public static event Action<ResourceChangeData> currencyChanged;

		/// <summary>
		/// Snapshots are kept per command guid, so commands running at once keep separate counts.
		/// Each entry is removed when its command is post-processed.
		/// </summary>
		readonly Dictionary<string, Dictionary<GameCurrencyInfo, int>> _before = new Dictionary<string, Dictionary<GameCurrencyInfo, int>>();

		protected override bool PreProcessImmediate(ServerCommand command)
		{
			var counts = new Dictionary<GameCurrencyInfo, int>();
			foreach (var currency in DB.GetItems<GameCurrencyInfo>())
				counts[currency] = currency.GetCount();
			_before[command.guid] = counts;
			return true;
		}

		protected override bool PostProcessImmediate(ServerCommand command)
		{
			Dictionary<GameCurrencyInfo, int> counts;
			if (!_before.TryGetValue(command.guid, out counts))
				return true;
			_before.Remove(command.guid);
			var info = command.GetServerCommandInfo();
			foreach (var pair in counts)
			{
				// For example, 120 coins before and 95 after gives -25, which is reported as
				// spent. Currencies that did not change are skipped.
				var delta = pair.Key.GetCount() - pair.Value;
				if (delta != 0)
				{
					currencyChanged.SafeInvoke(new ResourceChangeData
					{
						command = command,
						commandInfo = info,
						currency = pair.Key,
						count = delta,
					});
				}
			}
			return true;
		}
	}
}
