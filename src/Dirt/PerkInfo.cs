/*
 * Database item for a perk, holding its minimum and maximum float values.
 */
namespace Vellatix.Dirt
{
    public class PerkInfo : DBItem
    {
        [DBItemMetaField]
        public float minValue;
        [DBItemMetaField]
        public float maxValue;
    }
}
