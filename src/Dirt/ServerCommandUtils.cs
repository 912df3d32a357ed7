/*
 * Extension methods that keep per-command settings in a ServerCommand's options dictionary under
 * fixed string keys: the command info item, the background, sync, loading-screen and check-result
 * flags, the input and output key lists, and an error code. GetResultFlag alone reads the server's
 * result instead, and it is false both when no result arrived and when the result's result field
 * is false.
 */
using Vellatix.Json;
using Vellatix.Server;

namespace Vellatix.Dirt {
	public static class ServerCommandUtils {
		public static void SetServerCommandInfo(
			this ServerCommand command,
			GameServerCommandInfo info
		) {
			command.options.Set("commandInfo", info);
		}

		public static GameServerCommandInfo GetServerCommandInfo(
			this ServerCommand command
		) {
			// Passes null as the fallback for commands with no stored info.
			return command.options.GetDBItem("commandInfo", default(GameServerCommandInfo));
		}

		public static bool GetResultFlag(this ServerCommand command) {
			return command.result != null &&
				command.result.GetBool("result");
		}

		public static bool GetBackgroundFlag(this ServerCommand command) {
			return command.options.GetBool("background");
		}

		public static void SetBackgroundFlag(this ServerCommand command, bool enabled) {
			command.options.Set("background", enabled);
		}
		
		public static bool GetSyncFlag(this ServerCommand command) {
			return command.options.GetBool("sync");
		}

		public static void SetSyncFlag(this ServerCommand command, bool enabled) {
			command.options.Set("sync", enabled);
		}

		public static void SetLoadingScreenFlag(this ServerCommand command, bool enabled) {
			command.options.Set("loadingScreen", enabled);
		}
		
		public static void SetCheckResultFlag(this ServerCommand command, bool enabled) {
			command.options.Set("checkResult", enabled);
		}

		public static void SetInputKeys(this ServerCommand command, string[] keys) {
			command.options.Set("input", keys);
		}

		public static void SetOutputKeys(this ServerCommand command, string[] keys) {
			command.options.Set("output", keys);
		}

		public static bool HasErrorCode(this ServerCommand command) {
			// Zero means no error, so a code set with SetErrorCode counts only when it is nonzero.
			return GetErrorCode(command) != 0;
		}
		
		public static int GetErrorCode(this ServerCommand command) {
			return command.options.GetInt32("errorCode");
		}

		public static void SetErrorCode(this ServerCommand command, int code) {
			command.options.Set("errorCode", code);
		}
	}
}
