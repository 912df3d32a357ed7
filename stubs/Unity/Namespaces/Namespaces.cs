// Stands in for namespaces that src imports but uses no type from (Midnight.DB, Midnight.Bikes,
// UnityUtils, FullSerializer, SimpleJson): an internal type in each makes it visible to src.
namespace Midnight.DB
{
	internal static class Marker
	{
	}
}

namespace Midnight.Bikes
{
	internal static class Marker
	{
	}
}

namespace UnityUtils
{
	internal static class Marker
	{
	}
}

namespace FullSerializer
{
	internal static class Marker
	{
	}
}

namespace SimpleJson
{
	internal static class Marker
	{
	}
}
