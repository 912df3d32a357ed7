/*
 * Tracks the smiles used by one ride unit. Each use counts against maxUsages, records the smile
 * and its time, raises the events, and restarts a timer that clears the shown smile after
 * clearTime seconds. The usage count only grows in this class.
 */
using System;
using System.Collections;
using System.Linq.Expressions;
using Vellatix;
using Vellatix.Dirt;
using UnityEngine;

namespace Vellatix.Dirt
{
[RequireComponent(typeof (RideUnit))]
public class RideUnitSmiles : MonoBehaviour
{
    /// <summary>
    /// Raised only when the unit belongs to the local player.
    /// </summary>
    public static event Action localPlayerUsedSmile;

    public event Action<SmileInfo> smileUsed;

    public static event Action<RideUnitSmiles> unitUsedSmile;

    public static event Action<RideUnitSmiles> unitClearSmile;

    public SmileInfo lastSmileUsage
    {
        get { return this._lastSmile; }
    }

    public int currenUsages
    {
        get { return this._currentUsages; }
    }

    public int maxUsages = 15;

    public float clearTime = 5f;

    private float _lastSmileUsageTime;

    private SmileInfo _lastSmile;

    private int _currentUsages;

    private RideUnit _unit;

    private void Awake()
    {
        this._unit = this.GetComponent<RideUnit>();
    }

    public void UseSmile(SmileInfo item)
    {
        // Once maxUsages uses have been made, for example on the 16th call with the default of 15,
        // the call only logs a warning.
        if (this._currentUsages >= this.maxUsages)
        {
            Debug.LogWarning("Not enough smiles");
            return;
        }

        this._currentUsages += 1;
        this._lastSmile = item;
        this._lastSmileUsageTime = Time.time;

        if (this._unit.ridePlayer.IsLocalPlayer())
        {
            localPlayerUsedSmile.SafeInvoke();
        }

        this.smileUsed.SafeInvoke(item);

        unitUsedSmile.SafeInvoke(this);

        // Each new use restarts the clear timer, and the loop reads the latest usage time, so the
        // smile stays shown for a full clearTime after the last use.
        this.RestartCoroutine(this.C_ClearSmile);
    }

    private IEnumerator C_ClearSmile()
    {
        while (Time.time < this._lastSmileUsageTime + this.clearTime)
        {
            yield return null;
        }

        this._lastSmile = null;
        unitClearSmile.SafeInvoke(this);
    }
}
}
