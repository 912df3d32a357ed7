/*
 * Contract exposing a sequence of attribute values for enumeration.
 */
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.Dirt
{
    public interface IAttributable
    {
        IEnumerable<AttributeValueData> attributes { get; }
    }
}
