/*
 * Reports an ICompletable item as changed exactly when the item says it is completed.
 */
namespace Vellatix.Dirt
{
    public class CheckCompletes : CheckItemEvents<ICompletable>
    {

        #region CheckItemEvents

        public override bool IsItemChanged (ICompletable item)
        {
            return item.IsCompleted();
        }

        #endregion
    }
}
