// Stands in for Photon's ExitGames.Client.Photon.Hashtable: a dictionary whose indexer gives null
// for a missing key.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get
			{
				object value;
				return TryGetValue(key, out value) ? value : null;
			}
			set { base[key] = value; }
		}

		// Copies the given entries in (not part of Photon's API; used by the stand-in's rooms and players).
		internal void Merge(Hashtable other)
		{
			if (other == null || other == this)
			{
				return;
			}
			foreach (var pair in other)
			{
				base[pair.Key] = pair.Value;
			}
		}
	}
}
