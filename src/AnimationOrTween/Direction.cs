/*
 * Three direction values whose sign separates reverse (-1), toggle (0) and forward (1).
 */
namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}
