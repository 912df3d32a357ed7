/*
 * Carries one received custom event: its name, parsed payload, Photon message info, and the send
 * and receive network times.
 */
using System.Collections.Generic;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Photon
{
	public class RoomCustomEventData
	{
		public string                  name;
		public IDictionary<string, object> data;
		public PhotonMessageInfo       messageInfo;
		public double                  sendedAt;
		public double                  receivedAt;
	}
}
