namespace Vellatix.Dirt
{
    /// <summary>Сущности с покупкой</summary>
    public interface IPriceable
    {
        /// <summary>
        /// Single price, unlike IBuyable which lists alternatives.
        /// </summary>
        PaymentData price { get; }
    }
}
