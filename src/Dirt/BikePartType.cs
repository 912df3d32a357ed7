/*
 * Database item for a part type, which can be nested under a parent type.
 */
namespace Vellatix.Dirt
{
    [DBText("Title")]
    [DBItemMetaClass]
    public class BikePartType : DBItem
    {
        public BikePartType parentType;
    }
}
