// Stands in for the Google Play services Java bindings that src/Com lacks (GoogleApiClient,
// PendingResult<T>, Status, PlayerStats, Stats_LoadPlayerStatsResultObject): types only, as src
// only names them in its own binding interfaces.
namespace Com.Google.Android.Gms.Common.Api
{
	public class GoogleApiClient
	{
	}

	public class PendingResult<R>
	{
	}

	public class Status
	{
	}
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class PlayerStats
	{
	}

	public class Stats_LoadPlayerStatsResultObject
	{
	}
}
