/*
 * Uniquely named entity whose completion state is fetched through GetEntry.
 */
namespace Vellatix.Dirt
{
    public interface ICompletable : IUnique
    {
        ICompletableEntry GetEntry();
    }
}
