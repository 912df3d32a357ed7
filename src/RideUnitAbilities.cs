/*
 * Gives each ride unit one instance of every ability in the database, keyed by AbilityInfo, and
 * routes use requests to them. Abilities are reset on Awake and at ride pre-start and start, and
 * initialised once when the ride's units are ready. Use runs the ability and then, unless use is
 * free, spends a charge and tells the server. Use is free when freeUse is set or the player isn't
 * local.
 */
using Vellatix;
using Vellatix.Dirt;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RideUnitAbilities : MonoBehaviour
{
    public event Action<AbilityInfo> useAbility;

    public RideUnit unit
    {
        get { return _unit; }
    }

    public IRidePlayer player
    {
        get { return _unit.ridePlayer; }
    }

    public IEnumerable<Ability> abilities
    {
        get { return _abilities.Values; }
    }

    public bool canUseForFree
    {
        get { return freeUse || !RidePlayerUtils.IsLocalPlayer(player); }
    }

    public bool freeUse;

    private RideUnit _unit;

    private readonly Dictionary<AbilityInfo, Ability> _abilities = new Dictionary<AbilityInfo, Ability>();
    private bool _initalized;


    private void Awake()
    {
        _unit = GetComponent<RideUnit>();

        foreach (var item in DB.GetItems<AbilityInfo>())
        {
            var ability = item.InstantiatePrefab<Ability>(transform);
            ability.module = this;

            _abilities.AddOrSet(item, ability);
        }

        // _unit is assigned first because each Reset ends in OnStateChanged, which reads player
        // through this module.
        ResetAbilities();
    }

    private void OnEnable()
    {
        Ride.unitsInited += OnUnitsInited;
        Ride.ridePreStart += ResetAbilities;
        Ride.rideStart += ResetAbilities;
    }

    private void OnDisable()
    {
        Ride.unitsInited -= OnUnitsInited;
        Ride.ridePreStart -= ResetAbilities;
        Ride.rideStart -= ResetAbilities;
    }

    private void OnUnitsInited()
    {
        // Later unitsInited events do not run Init again.
        if (_initalized) return;
        abilities.ForEach(a => a.Init());
        _initalized = true;
    }

    public Ability GetAbility(AbilityInfo item)
    {
        return _abilities.GetValue(item);
    }

    private void ResetAbilities()
    {
        abilities.ForEach(b => b.Reset());
    }

    public void Use(AbilityInfo item)
    {
        var ability = GetAbility(item);

        ability.Use();

        if (!canUseForFree)
        {
            ability.SendUseToServer();
        }

        useAbility.SafeInvoke(item);
    }

    public void ShowEffect(AbilityInfo item)
    {
        var ability = GetAbility(item);

        ability.ShowEffect();
    }

    public bool CanUse(AbilityInfo item)
    {
        var ability = GetAbility(item);

        // A charge or free use is needed, and the ability must also be idle and enabled.
        return (canUseForFree || ability.count > 0) && ability.canUse;
    }
}
