/*
 * List item for a ServerCommand that shows its error code and can open an error-report link built
 * for it.
 */
using UnityEngine;
using Vellatix.Server;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewServerCommand : GUIItemView
	{
		#region Properties

		public ServerCommand command
		{
			get { return GetItem<ServerCommand>(); }
		}

		public int errorCode
		{
			get { return ServerCommandUtils.GetErrorCode(command); }
		}

		#endregion

		public void ReportErrorCode()
		{
			// The current platform helper builds the link for this command, and
			// Application.OpenURL hands it to the system.
			var helper = AppModules.GetInstance<CurrentPlatformHelper>();
			var url = helper.GetReportErrorEmailUrl(command);
			Application.OpenURL(url);
		}
	}
}
