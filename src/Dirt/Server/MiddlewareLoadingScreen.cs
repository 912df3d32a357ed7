using Vellatix.Json;
using Vellatix.Server;

namespace Vellatix.Dirt.Server
{
	/// <summary>
	/// Shows the loading popup while at least one command marked loadingScreen runs.
	/// </summary>
	public class MiddlewareLoadingScreen : ServerMiddleware
	{
		public GUIPopupInfo popupInfo;
		int _activeCommands;

		protected override bool PreProcessImmediate(ServerCommand command)
		{
			if (command.options.GetBool("loadingScreen") && _activeCommands++ == 0)
			{
				GUIPopups.instance.Show(popupInfo);
			}
			return true;
		}

		protected override bool PostProcessImmediate(ServerCommand command)
		{
			if (command.options.GetBool("loadingScreen") && --_activeCommands == 0)
			{
				GUIPopups.instance.Hide(popupInfo);
			}
			return true;
		}
	}
}
