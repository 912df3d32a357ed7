/*
 * Calls ApplyEffect once, or every repeatTime seconds, starting after startTime.
 */
using UnityEngine;

public class TimedEffect : MonoBehaviour
{
    public float duration;
    public float startTime = 0F;
    public float repeatTime = 0F;

    void Start()
    {
        if (repeatTime > 0)
            InvokeRepeating("ApplyEffect", startTime, repeatTime);
        else
            Invoke("ApplyEffect", startTime);

        // Duration counts from Start, so with startTime 5 and duration 3 ApplyEffect never runs.
        Invoke("EndEffect", duration);
    }

    protected virtual void ApplyEffect()
    {

    }

    protected virtual void EndEffect()
    {
        // Cancels any pending ApplyEffect calls.
        CancelInvoke();
    }
}
