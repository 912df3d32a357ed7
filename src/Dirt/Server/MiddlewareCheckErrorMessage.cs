/*
 * Shows an error popup for failed foreground sync commands built from a GameServerCommandInfo, and
 * holds the pipeline until the popup closes. Every path passes true to the callback.
 */
using System.Collections;
using Vellatix.Server;
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt.Server
{
	public class MiddlewareCheckErrorMessage:ServerMiddleware
	{
		public const int UnknownServerErrorCode=256;
		public GUIPopupInfo popupInfo;

		public override void PostProcess(ServerCommand command,System.Action<bool> callback)
		{
			GameServerCommandInfo gameCommandInfo=command.GetServerCommandInfo();
			// A popup is needed only when there is a command info, the command is sync and not
			// background, and either the result flag is unset or there is an error code.
			bool needShowPopup=gameCommandInfo!=null
								&& command.GetSyncFlag()
								&& !command.GetBackgroundFlag()
								&& (!command.GetResultFlag() || command.HasErrorCode());
			if(needShowPopup)
			{
				if(command.result!=null && command.result.ContainsKey("error"))
				{
					// A server-side error replaces the client code with the result's errorCode, or
					// with 256 if that field is absent.
					int errorCode=command.result.GetInt32("errorCode",UnknownServerErrorCode);
					Debug.Log("Server error code: "+errorCode);
					command.SetErrorCode(errorCode);
				}
				else
				{
					Debug.Log("Client error code: "+command.GetErrorCode());
				}

				StartCoroutine(C_ShowPopup(command,callback));
			}
			else
			{
				callback.SafeInvoke(true);
			}
		}

		IEnumerator C_ShowPopup(ServerCommand command,System.Action<bool> callback)
		{
			yield return GUIPopups.instance.Show(popupInfo,ShowOptions.ForceImmediate,command);
			while(GUIPopups.instance.IsShowed(popupInfo))
			{
				yield return 0;
			}
			callback.SafeInvoke(true);
		}
	}
}
