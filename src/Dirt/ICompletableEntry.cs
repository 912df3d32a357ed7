/*
 * Entry pairing a completed flag with the completable it belongs to.
 */
namespace Vellatix.Dirt
{
    public interface ICompletableEntry
    {
        bool completed { get; }
        ICompletable info { get; }
    }
}
