/*
 * Holds a friend's server profile and presence. online, playing and offline all derive from
 * status: any of the three playing statuses counts as playing, and offline means neither online
 * nor playing.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public class NetworkFriend {
		public string serverId;
		public string userName;

		public AvatarInfo userAvatar;
		public int level;
		public int rating;
		public CountryInfo country;

		public NetworkFriendStatus status;

		public Texture2D socialAvatar;
		public string socialName;

		public bool online {
			get { return status == NetworkFriendStatus.Online; }
		}

		public bool playing {
			get { return status == NetworkFriendStatus.PlayingStoryline || status == NetworkFriendStatus.PlayingQuickRace || status == NetworkFriendStatus.PlayingWithFriend; }
		}

		public bool offline {
			get { return !online && !playing; }
		}
	}
}
