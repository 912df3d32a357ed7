/*
 * AttributeInfo subtype that adds one ScoreCounterInfo reference as its game resource.
 */
namespace Vellatix.Dirt
{
    public class AttributeGameResourceInfo : AttributeInfo
    {
        [NotNullField]
        [DBItemMetaField]
        public ScoreCounterInfo gameResource;
    }
}
