/*
 * Keeps per-trick profile statistics. In Awake it creates one entry for each TrickInfo in the DB.
 * As a profile loader, each Reload makes every entry read its madeTimes counter from server
 * profile data under a key derived from the item.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class ProfileTrickEntry : DBItemEntry<TrickInfo>
	{
		public int madeTimes;

		public ProfileTrickEntry(TrickInfo info) : base(info)
		{

		}

		public void Reload(ServerProfileData data)
		{
			// The 0 argument is the default used when the profile holds no value for this trick.
			madeTimes = data.GetInt32(GetItemKey("madeTimes"), 0);
		}
	}

	public class ProfileTricks : MonoBehaviour, IProfileLoader
	{
		private Dictionary<TrickInfo, ProfileTrickEntry> _tricks = new Dictionary<TrickInfo, ProfileTrickEntry>();

		private void Awake()
		{
			foreach (var t in DB.GetItems<TrickInfo>())
			{
				_tricks.Add(t, new ProfileTrickEntry(t));
			}
		}

		public ProfileTrickEntry GetEntry(TrickInfo info)
		{
			return _tricks.GetValue(info, null);
		}

		void IProfileLoader.Reload(bool reset, ServerProfileData data)
		{
			_tricks.Values.ForEach(e => e.Reload(data));
		}

		string IProfileLoader.name
		{
			get { return this.name; }
		}
	}
}
