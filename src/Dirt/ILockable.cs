namespace Vellatix.Dirt
{
    /// <summary>Сущности с блокировкой</summary>
    public interface ILockable
    {
        /// <summary>
        /// Every listed lock item may need meeting before the item unlocks.
        /// </summary>
        ItemLockData[] lockItems { get; }
    }
}
