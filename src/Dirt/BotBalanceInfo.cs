/*
 * Describes a DBItem record that pairs bot equipment with weights: suits, suit styles, bikes and
 * bike styles each get an array of entries holding one item reference and a float probability. The
 * four entry classes share the same two-field shape and differ only in the item type they point
 * to.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class BotBalanceInfo : DBItem
    {
        [ NotNullField, DBItemMetaField ] public SuitBalance[] suits;
        [ NotNullField, DBItemMetaField ] public SuitStyleBalance[] suitStyles;
        [ NotNullField, DBItemMetaField ] public BikeBalance[] bikes;
        [ NotNullField, DBItemMetaField ] public BikeStyleBalance[] bikeStyles;

        /// <summary>
        /// Serializable lets each entry be stored as a nested object inside its parent array,
        /// keeping the item reference and its weight together.
        /// </summary>
        [ Serializable ]
        public class SuitBalance
        {
            [ NotNullField, DBItemMetaField ] public RiderSuitInfo suit;
            [ DBItemMetaField ] public float probability;
        }

        [ Serializable ]
        public class SuitStyleBalance
        {
            [ NotNullField, DBItemMetaField ] public RiderSuitStyleInfo style;
            [ DBItemMetaField ] public float probability;
        }

        [ Serializable ]
        public class BikeBalance
        {
            [ NotNullField, DBItemMetaField ] public BikeInfo bike;
            [ DBItemMetaField ] public float probability;
        }

        [ Serializable ]
        public class BikeStyleBalance
        {
            [ NotNullField, DBItemMetaField ] public BikeStyleInfo style;
            [ DBItemMetaField ] public float probability;
        }
    }
}
