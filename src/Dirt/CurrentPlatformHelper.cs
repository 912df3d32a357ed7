using System;
using UnityEngine;
using Vellatix.Json;
using Vellatix.Server;

namespace Vellatix.Dirt
{
	/// <summary>
	/// Links and login options of the platform the app runs on: support page, store page for
	/// updates and rating, and the support mail for error reports.
	/// </summary>
	public class CurrentPlatformHelper : MonoBehaviour
	{
		public string storeName;
		public string supportLink;
		public string appUpdateUrl;
		public string rateUsUrl;
		public string supportEmail;

		/// <summary>
		/// Sent with the login command.
		/// </summary>
		public Hash loginOptions
		{
			get
			{
				var options = new Hash();
				options.Set("store", storeName ?? string.Empty);
				return options;
			}
		}

		/// <summary>
		/// A mailto link to support naming the failed command, its error code and the player.
		/// </summary>
		public string GetReportErrorEmailUrl(ServerCommand command)
		{
			var subject = string.Format("Error {0}", command.GetErrorCode());
			var body = string.Format("Command: {0}\nError code: {1}\nPlayer: {2}\nVersion: {3}",
				command.commandName, command.GetErrorCode(), AppModules.GetInstance<ServerProfile>().serverId, Application.version);
			return string.Format("mailto:{0}?subject={1}&body={2}", supportEmail, Uri.EscapeDataString(subject), Uri.EscapeDataString(body));
		}
	}
}
