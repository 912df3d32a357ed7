/*
 * Sends the event when a server command listed in commands reaches a stage whose handle flag is
 * set. The four middleware stage events are subscribed only while the component is enabled.
 */
using UnityEngine;
using Vellatix.Dirt.Server;
using System;
using System.Linq;

namespace Vellatix.Dirt.Analytics
{
	public class AnalyticsEventEmitterCommandExecution : AnalyticsEventEmitter
	{
		/// <summary>
		/// Each flag enables one stage. Several flags can be set together, so one command run can
		/// emit more than once, for example at start and at success.
		/// </summary>
		public bool								handleStart;
		public bool								handleFinish;
		public bool								handleFail;
		public bool								handleSuccess;
		public GameServerCommandInfo[]			commands;


		void OnEnable()
		{
			MiddlewareCommandExecutionEvent.commandStarted += OnCommandStarted;

			MiddlewareCommandExecutionEvent.commandFinished += OnCommandFinished;

			MiddlewareCommandExecutionEvent.commandFailed += OnCommandFailed;

			MiddlewareCommandExecutionEvent.commandSucceed += OnCommandSucceed;
		}

		void OnDisable()
		{
			MiddlewareCommandExecutionEvent.commandStarted -= OnCommandStarted;
			
			MiddlewareCommandExecutionEvent.commandFinished -= OnCommandFinished;
			
			MiddlewareCommandExecutionEvent.commandFailed -= OnCommandFailed;
			
			MiddlewareCommandExecutionEvent.commandSucceed -= OnCommandSucceed;
		}					

		void CheckEvent(bool stageHandled, GameServerCommandInfo commandInfo)
		{
			// The stage flag and membership of the command in commands must both hold.
			if (stageHandled && commands.Contains(commandInfo))
			{
				Invoke();
			}
		}

		void OnCommandStarted(GameServerCommandInfo info)
		{
			CheckEvent(handleStart, info);
		}

		void OnCommandFinished(GameServerCommandInfo info)
		{
			CheckEvent(handleFinish, info);
		}

		void OnCommandFailed(GameServerCommandInfo info)
		{
			CheckEvent(handleFail, info);
		}

		void OnCommandSucceed(GameServerCommandInfo info)
		{
			CheckEvent(handleSuccess, info);
		}
	}
}
