/*
 * Wraps a server command as an async job: starting the job starts the command, and the job is done
 * once the command has finished, yielding the command.
 */
namespace Vellatix.Server
{
	public class ServerCommandJob : AsyncJob<ServerCommand>
	{
		public readonly ServerCommand command;

		bool _finished = false;

		public ServerCommandJob(ServerCommand command)
		{
			this.command = command;
		}

		public override bool done
		{
			get { return command.finished; }
		}

		public override ServerCommand result
		{
			get { return command; }
		}

		public override bool StartJob()
		{
			command.start();

			return true;
		}
	}
}
