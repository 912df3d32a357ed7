namespace Vellatix.Dirt
{
    /// <summary>Сущности с покупкой</summary>
    public interface IBuyable : IUnique
    {
        /// <summary>
        /// Array allows several alternative payments for one unique item.
        /// </summary>
        PaymentData[] prices { get; }
    }
}
