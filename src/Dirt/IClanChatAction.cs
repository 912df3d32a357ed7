/*
 * Declares a single parameterless action for clan chat items.
 */
namespace Vellatix.Dirt
{

    public interface IClanChatAction
    {
        void Action();
    }
}
