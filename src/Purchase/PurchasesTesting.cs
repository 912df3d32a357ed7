/*
 * A Purchases subclass that adds only three public float delay settings.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Vellatix.Purchase {
    public class PurchasesTesting : Purchases {
        public float initDelay;
        public float registrationDelay;
        public float purchaseDelay;
    }
}
