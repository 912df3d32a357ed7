/*
 * Shows a server notification's title and text, reading both from the item on every access.
 */
using UnityEngine;
using Vellatix.Json;
using static Vellatix.DB;
using Vellatix.Server;

using MelonyUtils = Vellatix.Dirt.LinqReplacement;

namespace Vellatix.Dirt
{
	public class GUIItemViewServerNotification : GUIItemView
	{
		public string title
		{
			get { return this.GetItem<ServerNotification>().title; }
		}

		public string text
		{
			get { return this.GetItem<ServerNotification>().text; }
		}
	}
}
