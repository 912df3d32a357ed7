/*
 * Database item marking a part style; it adds no fields of its own.
 */
namespace Vellatix.Dirt
{
    [DBScriptableObject("Obj", typeof(ObjectRefInfo))]
    [DBItemMetaClass]
    public class BikePartStyleInfo : DBItem
    {
    }
}
