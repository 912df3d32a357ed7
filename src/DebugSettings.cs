using System;

namespace Vellatix
{
	/// <summary>
	/// Per-object diagnostics switches (IDebuggable): log writes the object's messages to the log.
	/// </summary>
	[Serializable]
	public class DebugSettings
	{
		public bool log;
	}
}
