/*
 * DB item with no fields of its own, shown by its Title text.
 */
namespace Vellatix.Dirt
{    
    [DBText("Title")]
    public class LeaderboardTypeInfo : DBItem
    {        
    }
}
