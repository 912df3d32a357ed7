/*
 * Named layer numbers: bike, wheel, rider, bot input and ignore-player take 8 to 12; target 15,
 * detector 16.
 */
namespace Vellatix.Dirt
{
    public static class Layer
    {
        public const int Bike = 8;
        public const int Wheel = 9;
        public const int Rider = 10;
        public const int BotInput = 11;
        public const int IgnorePlayer = 12;

        public const int Target = 15;
        public const int Detector = 16;
    }
}
