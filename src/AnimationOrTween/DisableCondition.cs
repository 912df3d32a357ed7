/*
 * Disable rules signed like Direction: -1 after reverse, 1 after forward, 0 never.
 */
namespace AnimationOrTween
{
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
}
