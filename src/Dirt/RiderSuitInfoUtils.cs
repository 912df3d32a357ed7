/*
 * Builds the list of enabled suits sorted by name on first use and exposes its first entry as the
 * default. The cache is never rebuilt afterwards, so later database changes are not seen.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt
{
	public static class RiderSuitInfoUtils
	{
		static RiderSuitInfo[] _suits = null;

		public static IEnumerable<RiderSuitInfo> sortedSuits
		{
			get
			{
				if (_suits == null)
					_suits = DB.GetItems<RiderSuitInfo>().Where(s => s.enabled).ToArraySorted(s => s.name);

				return _suits;
			}
		}

		public static RiderSuitInfo defaultSuit { get { return sortedSuits.FirstOrDefault(); } }
	}
}
