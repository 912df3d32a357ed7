/*
 * Database settings for one middleware prefab: whether it is enabled, which stages it joins, and
 * each stage's priority.
 */
namespace Vellatix.Server
{
	[DBPrefab(typeof(ServerMiddleware))]
	public class ServerMiddlewareInfo : DBItem
	{
		public bool enabled = true;

		public bool preProcess = true;
		public int preProcessPriority = 1000;

		public bool postProcess = true;
		public int postProcessPriority = 1000;
	}
}
