/*
 * Nitro boost ability: each use adds a forward velocity change to every rigidbody on the bike and
 * spawns a short particle effect at each exhaust pipe plus a sound. Init computes the cooldown
 * once from the rider's level. The enabled flag is recomputed on every ride and local-player
 * lifecycle event, so the boost works only after the countdown of a running ride and while the
 * player is neither dead nor finished.
 */
using Vellatix;
using Vellatix.Dirt;
using UnityEngine;

public class BoostNitrous : Ability
{
    public float baseCooldown = 10;
    public float cooldownScale = 1;
    public int maxLevel;
    public AnimationCurve cooldownCurve;

    public override float cooldown
    {
        get { return _cooldown; }
    }

    public float force;

    private NitroEffectData _effectData;
    private int _level;
    private float _cooldown;


    private void OnEnable()
    {
        Ride.localPlayerRespawn += RefreshEnabled;
        Ride.localPlayerDie += RefreshEnabled;
        Ride.localPlayerFinished += RefreshEnabled;
        Ride.ridePreStart += RefreshEnabled;
        Ride.rideStart += RefreshEnabled;
        Ride.rideFinish += RefreshEnabled;
    }

    /// <summary>
    /// Unsubscribing mirrors OnEnable, so a disabled boost no longer reacts to the static ride
    /// events.
    /// </summary>
    private void OnDisable()
    {
        Ride.localPlayerRespawn -= RefreshEnabled;
        Ride.localPlayerDie -= RefreshEnabled;
        Ride.localPlayerFinished -= RefreshEnabled;
        Ride.ridePreStart -= RefreshEnabled;
        Ride.rideStart -= RefreshEnabled;
        Ride.rideFinish -= RefreshEnabled;
    }

    private void RefreshEnabled()
    {
        abilityEnabled = GetBoostEnabled();
    }

    public override void Init()
    {
        var unit = module.unit;
        var data = unit.bikeData;
        var info = data.info;
        var bikeType = info.bikeType;
        _effectData = bikeType.Load<NitroEffectData>("NitroEffectData");

        _level = unit.ridePlayer.playerData.level;

        // The level is mapped to 0..1 over 0..maxLevel, with InverseLerp clamping, before the
        // curve is read. Example: baseCooldown 10, cooldownScale 1, maxLevel 20 and level 10 give
        // 10 + curve(0.5).
        _cooldown = baseCooldown + cooldownScale * cooldownCurve.Evaluate(Mathf.InverseLerp(0, maxLevel, _level));
    }

    private bool GetBoostEnabled()
    {
        var ride = Ride.instance;
        if (ride == null)
        {
            Debug.LogWarning("No ride!!!");
            return false;
        }
        if (module.player == null)
        {
            Debug.LogWarning("No player !!!");
            return false;
        }
        return ride.isRideStarted && ride.timeBeforeStart <= 0 &&
            !ride.isRideFinished && !module.player.stateData.dead && !module.player.stateData.finished;
    }

    protected override void OnUse()
    {
        var bike = module.unit.bike;

        if (bike == null) return;

            var rb = bike.GetComponent<Rigidbody>();

        var velocityChange = bike.transform.forward * force;

        var rigidbodies = bike.GetComponentsInChildren<Rigidbody>();
        foreach (var body in rigidbodies)
        {
            // VelocityChange ignores mass, so every body gains the same speed and the bike's parts
            // keep moving together.
            body.AddForce(velocityChange, ForceMode.VelocityChange);
        }
    }

    protected override void OnShowEffect()
    {
        var bike = module.unit.bike;

        if (bike == null) return;

        var particlePrefab = _effectData.effectPrefab;
        var sound = _effectData.sound;
        var vibratePattern = _effectData.vibratePattern;

        var bikeExhaustPipes = bike.transform.GetComponentsInChildren<BikeExhaustPipe>();

        var pipes = bikeExhaustPipes.Select(e => e.transform);

        foreach (var pipe in pipes)
        {
            var effect = particlePrefab.Clone().transform;

            effect.parent = bike.transform;
            effect.position = pipe.position;
            effect.rotation = bike.transform.rotation;

            // Each clone is parented to the bike so it follows it, and is destroyed after 1.5
            // seconds.
            Destroy(effect.gameObject, 1.5f);
        }


        SfxQueue.PlayClipAtPoint(sound, bike.transform.position);
    }
}
