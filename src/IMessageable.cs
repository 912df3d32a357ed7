/*
 * Declares a contract for types exposing an enumerable sequence of MessageSender objects.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Vellatix
{
    public interface IMessageable
    {
        IEnumerable<MessageSender> senders { get; }
    }
}
