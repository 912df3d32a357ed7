/*
 * A message between two users that stays active while fewer than lifeTime seconds have passed
 * since createdAt on the server clock.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt {
	public class NetworkFriendMessage {
		public string sourceServerId;
		public string targetServerId;
		public string message;

		public System.Collections.Generic.IDictionary<string, object> options;

		public DateTime createdAt;
		public float lifeTime;

		public bool isActive {
			get { return (SyncTime.serverTimer.now - createdAt).TotalSeconds < lifeTime; }
		}
	}
}
