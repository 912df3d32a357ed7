/*
 * Declares contracts for parts updated with each bike input and for parts that apply and release
 * bike stats.
 */
namespace Vellatix.Dirt
{

    public interface IBikeDynamicComponent
    {
        void DynamicUpdate(BikeDynamicInput input);
    }

    public interface IBikeDynamicStat
    {
        void CalculateStats(BikeData bikeData);
        void ReleaseStats();
    }
}
