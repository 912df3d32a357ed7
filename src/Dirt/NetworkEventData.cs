/*
 * Holds one custom network event as it is delivered to receivers: name, payload, sender and
 * timestamps.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt
{
    public class NetworkEventData
    {
        public string name;
        public IDictionary<string, object> data;
        public int senderId;
        public double sendedAt;
        public double receivedAt;
    }
}
