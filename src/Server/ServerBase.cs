/*
 * Runs server commands through a middleware pipeline. On Awake it builds pre- and post-processors
 * from enabled database entries, ordered by priority, then calls the subclass Init. Each started
 * command runs its pre-processors and calls StartCommand only if none failed. It then waits until
 * FinishCommand marks it done or maxTime runs out, runs its post-processors and fires its
 * callbacks. Subclasses must call FinishCommand to end commands and OnInit to report readiness.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

namespace Vellatix.Server
{
	using Json;

	public abstract class ServerBase : MonoBehaviour, IDebuggable
	{
		public DebugSettings debugSettings;

		readonly List<ServerMiddleware> _preProcessors = new List<ServerMiddleware>();
		readonly List<ServerMiddleware> _postProcessors = new List<ServerMiddleware>();

		readonly List<ServerCommand> _executedCommands = new List<ServerCommand>();

		DebugSettings IDebuggable.debugSettings { get { return debugSettings; } }
		public IEnumerable<ServerCommand> executedCommands { get { return _executedCommands.AsReadOnly(); } }
		public bool isInited { get; private set; }		

		public static event Action inited;
		public static event Action stateChanged;

		void Awake()
		{
			InitMiddlewares();
			Init();
		}

		void InitMiddlewares()
		{
			// Entries that join neither stage are filtered out and get no instance.
			IEnumerable<ServerMiddlewareInfo> middlewares = DB.GetItems<ServerMiddlewareInfo>().Where(i => i.enabled && (i.preProcess || i.postProcess));

			foreach (ServerMiddlewareInfo middlewareInfo in middlewares)
			{
				DBItem item = middlewareInfo.GetSupportedImplementationOrSelf();
				ServerMiddleware middleware = DBUtils.LoadPrefab<ServerMiddleware>(item);
				ServerMiddleware instance = middleware.Clone();

				instance.name = middlewareInfo.name;
				instance.transform.ResetPRS(transform);

				if (middlewareInfo.preProcess)
					_preProcessors.Add(instance);

				if (middlewareInfo.postProcess)
					_postProcessors.Add(instance);
			}

			// Each list is ordered by its own priority field, so one middleware can sit at
			// different positions in the two stages.
			_preProcessors.Sort(m => m.GetDBItem<ServerMiddlewareInfo>().preProcessPriority);
			_postProcessors.Sort(m => m.GetDBItem<ServerMiddlewareInfo>().postProcessPriority);
		}

		protected virtual void Init() { }

		protected void OnInit()
		{
			// The static inited event fires at most once per server instance, and its subscribers
			// hear from every server.
			if (!isInited)
			{
				isInited = true;
				inited.SafeInvoke();
			}
		}

		public virtual ServerCommand CreateCommand(string commandName)
		{
			ServerCommand command;

			command = new ServerCommand
			{
				commandName = commandName,
				done = false,
				timeout = false,
				hasError = false,
			};

			// Nothing runs until start is invoked, so InitCommand and the caller can fill options,
			// data, maxTime and callbacks first.
			command.start = () => StartCoroutine(C_ExecuteCommand(command));

			InitCommand(command);

			return command;
		}

		protected virtual void InitCommand(ServerCommand command) { }

		IEnumerator C_ExecuteCommand(ServerCommand command)
		{
			_executedCommands.Add(command);

			// Check pre processors.
			yield return StartCoroutine(C_CheckPreProcessors(command));

			// When a pre-processor fails, the command itself is skipped, but post-processors and
			// callbacks still run so the caller is notified.
			if (!command.hasError)
			{
				// Execute command.
				if (debugSettings.log)
					DebuggableUtils.Log(this, string.Format("Start command {0}\n{1}\n{2}", command.commandName, command.data, command.options));

				StartCommand(command);

				yield return StartCoroutine(C_WaitCommand(command));
			}

			// Finish command.
			yield return StartCoroutine(C_CheckPostProcessors(command));

			_executedCommands.Remove(command);

			command.finished = true;
			command.callback.SafeInvoke();
			command.argumentedCallback.SafeInvoke(command);
		}

		IEnumerator C_CheckPreProcessors(ServerCommand command)
		{
			foreach (ServerMiddleware middleware in _preProcessors)
			{
				if (command.hasError && middleware.skipOnError)
					continue;

				bool wait = true;

				bool error = false;

				// The middleware may call back at once, as the base class does, or later; the loop
				// polls each frame. The middleware must call back, or the command never finishes.
				middleware.PreProcess(command, r => { wait = false; error = !r; });

				while (wait) yield return 0;

				if (error)
				{
					DebuggableUtils.LogError(this, "Error in pre process: " + middleware.name, middleware);
					command.hasError = true;
				}
			}
		}

		protected void FinishCommand(ServerCommand command, IDictionary<string, object> result)
		{
			command.result = result;
			command.done = true;

			if (debugSettings.log)
				DebuggableUtils.Log(this, string.Format("Finish command {0}\n{1}\n{2}", command.commandName, command.result, command.options));
		}

		IEnumerator C_WaitCommand(ServerCommand command)
		{
			if (command.maxTime > 0)
			{
				// Uses unscaled real time, so timeScale does not stretch the limit; for example,
				// maxTime 5 started at real time 100 times out at 105 if not done.
				float endTime = command.maxTime + Time.realtimeSinceStartup;

				while (!command.done && !command.timeout)
				{
					command.timeout = (Time.realtimeSinceStartup >= endTime);

					yield return 0;
				}

				// On timeout, done stays false and result stays unset; post-processors with
				// skipOnTimeout are then passed over.
				if (command.timeout)
					DebuggableUtils.LogWarning(this, "Command timeout: " + command.commandName);
			}
			else
				while (!command.done) yield return 0;
		}

		IEnumerator C_CheckPostProcessors(ServerCommand command)
		{

			foreach (ServerMiddleware middleware in _postProcessors)
			{
				if (command.hasError && middleware.skipOnError)
					continue;

				if (command.timeout && middleware.skipOnTimeout)
					continue;

				bool wait = true;

				bool error = false;

				middleware.PostProcess(command, r => { wait = false; error = !r; });

				while (wait) yield return 0;

				if (error)
				{
					DebuggableUtils.LogError(this, "Error in post process: " + middleware.name, middleware);
					command.hasError = true;
				}
			}
		}

		protected void OnStateChanged()
		{
			stateChanged.SafeInvoke();
		}

		public abstract void StartCommand(ServerCommand command);
	}
}
