/*
 * Base class for one usable ride ability. Use checks canUse and starts a coroutine that marks the
 * ability busy and calls OnUse and OnShowEffect once. The coroutine then raises cooldownProgress
 * toward 1 over cooldown seconds before clearing the busy flag. Reset stops that coroutine,
 * reloads count from the game counter for info.currencyInfo and marks the cooldown as complete.
 * Each state change raises the static abilityStateChanged event only when the owning module's
 * player is the local player, so module must be set before any state change.
 */
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Json;
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class Ability : MonoBehaviour
{
    public static event Action<Ability> abilityStateChanged;

    public GameServerCommandInfo useCommandInfo;

    public AbilityInfo info { get; private set; }

    [NonSerialized]
    public RideUnitAbilities module;

    public int count
    {
        get { return _currencyCount.value; }
    }

    public bool canUse
    {
        get { return !_isUsing && abilityEnabled; }
    }

    public float cooldownProgress
    {
        get { return _cooldownProgress; }
    }

    public bool isUsing
    {
        get { return _isUsing; }
    }

    public abstract float cooldown { get; }

    public bool abilityEnabled
    {
        get { return _abilityEnabled; }
        protected set
        {
            if (_abilityEnabled != value)
            {
                _abilityEnabled = value;
                OnStateChanged();
            }
        }
    }

    private bool _abilityEnabled = true;

    private bool _isUsing;
    private float _cooldownProgress;

    private SafeInt32 _currencyCount = new SafeInt32();

    private void Awake()
    {
        info = this.GetDBItem<AbilityInfo>();
    }

    public virtual void Init()
    {
    }

    public void SendUseToServer()
    {
        // The local count drops by one at once, and the server is sent only the ability's name
        // under "item".
        --_currencyCount.value;

        var cmd = GameServer.instance.CreateCommand(useCommandInfo);
        cmd.data.Set("item", info.name);
        cmd.start();
    }

    public void Use()
    {
        if (!canUse) return;

        this.RestartCoroutine(C_Use);
    }

    private IEnumerator C_Use()
    {
        _isUsing = true;

        var startTime = Time.realtimeSinceStartup;
        var endTime = startTime + cooldown;

        OnStateChanged();

        OnUse();

        OnShowEffect();

        // realtimeSinceStartup is unaffected by time scale. Example: cooldown 10 started at 100
        // gives progress InverseLerp(100, 110, 102.5) = 0.25 at time 102.5.
        while (Time.realtimeSinceStartup < endTime)
        {
            _cooldownProgress = Mathf.InverseLerp(startTime, endTime, Time.realtimeSinceStartup);
            OnStateChanged();
            yield return 0;
        }
        _cooldownProgress = 1f;

        _isUsing = false;
        OnStateChanged();
    }

    public void Reset()
    {
        // Stopping coroutines abandons any running cooldown, so the busy flag and progress are set
        // by hand below.
        StopAllCoroutines();

        _currencyCount.value = GameCountersUtils.GetCount(info.currencyInfo);

        _isUsing = false;
        _cooldownProgress = 1f;

        OnStateChanged();
    }

    public void ShowEffect()
    {
        OnShowEffect();
    }

    protected virtual void OnShowEffect()
    {
    }

    protected abstract void OnUse();

    protected void OnStateChanged()
    {
        if (RidePlayerUtils.IsLocalPlayer(module.player))
        {
            abilityStateChanged.SafeInvoke(this);
        }
    }
}
