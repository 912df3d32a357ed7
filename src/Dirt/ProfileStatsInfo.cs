/*
 * Database item type with no members of its own beyond those DBItem provides.
 */
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class ProfileStatsInfo : DBItem
    {
    }
}
