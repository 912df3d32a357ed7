/*
 * Database item holding a required list of style and rarity pairings.
 */
namespace Vellatix.Dirt
{
    public class BikePartStyleReceiptInfo : DBItem
    {
        [NotNullField]
        [DBItemMetaField]
        public BikePartRarityStyleData[] styles;
    }
}
