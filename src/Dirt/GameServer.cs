/*
 * Base for the single global server connection. It turns GameServerCommandInfo records into
 * configured ServerCommands, runs reconnects, and dispatches incoming messages to messageEvents by
 * action name. A reconnect clears the connect-step progress, marks the server as connecting, and
 * runs the subclass's C_Connect. If the connection succeeds it logs in through ServerProfile, then
 * calls OnInit and OnStateChanged whatever the outcome. Subclasses supply connected and the
 * connect routine.
 */
using System.Collections;
using System.Collections.Generic;
using Vellatix.Json;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt
{
	public abstract class GameServer:ServerBase
	{
		static GameServer _instance;

		public static readonly EventsMap<GameServerMessageInfo,GameServerMessage> messageEvents=new EventsMap<GameServerMessageInfo,GameServerMessage>();

		public ServerHostInfo serverInfo;

		public float timeout=10;

		public bool autoRefreshTimers=true;

		public bool connecting
		{
			get;
			private set;
		}

		public virtual string host
		{
			get
			{
				return serverInfo.host;
			}
		}

		public bool disconnected
		{
			get
			{
				return !connected && !connecting;
			}
		}

		public static GameServer instance
		{
			get
			{
				return _instance;
			}
		}

		protected override void Init()
		{
			// Only an instance accepted by CheckGlobalInstance builds the message lookup that
			// GotMessage reads.
			if(!this.CheckGlobalInstance(ref _instance))
			{
				return;
			}
			_messagesByKeys=DB.GetItems<GameServerMessageInfo>().ToDictionary(m=>m.messageName);
		}

		public Coroutine Reconnect()
		{
			return StartCoroutine(C_Recconnect());
		}

		public ServerCommand CreateCommand(GameServerCommandInfo info)
		{
			ServerCommand result=CreateCommand(info.commandName);
			result.SetCheckResultFlag(info.checkResult);
			result.SetLoadingScreenFlag(info.loadingScreen);
			result.SetSyncFlag(info.sync);
			result.SetBackgroundFlag(info.background);
			result.SetInputKeys(info.input);
			result.SetOutputKeys(info.output);
			// The command gets the longer of the server timeout and the record's custom timeout:
			// with timeout 10, a customTimeout of 0 gives 10 and a customTimeout of 30 gives 30.
			result.maxTime=Mathf.Max(timeout,info.customTimeout);
			if(info.contextInfo!=null)
			{
				result.options.Set("context",info.contextInfo);
			}
			result.SetServerCommandInfo(info);
			return result;
		}

		protected override void InitCommand(ServerCommand command)
		{
			base.InitCommand(command);

			command.maxTime=timeout;
		}

		protected IEnumerator C_Recconnect()
		{
			GameServerConnectSteps.Clear();
			connecting=true;
			OnStateChanged();
			Debug.Log("Connect to server");
			yield return StartCoroutine(C_Connect());
			if(connected)
			{
				Debug.Log("Login to server");
				ServerProfile serverProfile=AppModules.GetInstance<ServerProfile>();
				serverProfile.Login(true);
				// connecting stays true until any relogin started by Login finishes.
				while(serverProfile.isRelogin)
				{
					yield return 0;
				}
			}

			connecting=false;
			OnInit();
			OnStateChanged();
		}
		
		protected virtual IEnumerator C_Connect()
		{
			yield break;
		}

		Dictionary<string,GameServerMessageInfo> _messagesByKeys;

		protected void GotMessage(GameServerMessage message)
		{
			if(debugSettings.log)
			{
				this.Log("New server message: "+message.action+"\n"+message.data);
			}
			// An unknown action only logs a warning; the message is still passed to messageEvents,
			// with info null.
			GameServerMessageInfo info=_messagesByKeys.GetValue(message.action);
			if(info==null)
			{
				this.LogWarning("Unknown server message: "+message.action);
			}
			messageEvents.Invoke(info,message);
		}

		public virtual void Disconnect()
		{
		}

		public abstract bool connected
		{
			get;
		}

		public bool IsCommandExecuted(GameServerCommandInfo commandInfo)
		{
			// Matches by command name against executedCommands, so any earlier command with the
			// same name counts.
			return executedCommands.Any(c=>c.commandName==commandInfo.commandName);
		}
	}
}
