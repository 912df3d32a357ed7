/*
 * Incoming server message: an action name, matched against GameServerMessageInfo records, plus its
 * data.
 */
using System.Collections.Generic;
using Vellatix;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GameServerMessage
	{
		public string action;
		public IDictionary<string,object> data;
	}
}
