/*
 * Plain holder for a notification's title and text.
 */
using UnityEngine;
using Vellatix.Server;
using Vellatix;

namespace Vellatix.Dirt
{
    public class ServerNotification
    {
        public string title;
        public string text;
    }
}
