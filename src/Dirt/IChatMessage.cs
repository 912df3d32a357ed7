/*
 * Declares a chat message by its creation time and whether it is hidden.
 */
namespace Vellatix.Dirt
{
    using System;

    public interface IChatMessage
    {
        DateTime createdAt { get; }
        bool invisible { get; }
    }
}
