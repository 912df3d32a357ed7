/*
 * Three ride perks whose values are scaled by the bike's perk bonuses once bike data arrives.
 * Durability is a health pool that drains on crash contacts reported through CrashHandler.contact
 * and regenerates in frames without contact. It refills at the start of each life and kills the
 * local player when it reaches zero. Nitro gates the bike's nitro behind a real-time cooldown that
 * starts when the race countdown ends and restarts whenever nitro fires. Respawn cooldown writes
 * one scaled respawn delay into the player's state data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.Dirt
{
    public class PlayerDurability : RidePlayerPerk
    {
        public float durabilityDefaultPower;
        public PerkInfo durabilityPowerPerkInfo;

        public float durabilityDefaultRegen;
        public PerkInfo durabilityRegenPerkInfo;

        /// <summary>
        /// Multiplier that turns each contact's impulse magnitude into durability damage.
        /// </summary>
        public float contactRatio = 1f;

        private float _durabilityPower;
        private float _durabilityRegen;
        private float _durabilityValue;

        private bool _hasContact;
        private float _contactTime;

        /// <summary>
        /// Fraction of the pool left, from 0 to 1; Mathf.InverseLerp returns 0 while
        /// _durabilityPower is still 0 before bike data arrives.
        /// </summary>
        public float durabilityProgress {
            get { return Mathf.InverseLerp(0f, _durabilityPower, _durabilityValue); }
        }

        void Start()
        {
            StartCoroutine(C_WaitForBikeData());
        }

        private IEnumerator C_WaitForBikeData()
        {
            var rideUnit = parent.rideUnit;
            // Perk bonuses come from the bike data, so scaling waits until it is set, and the
            // update loop starts only afterwards so the pool size is known before it is first
            // filled.
            while(rideUnit.bikeData == null)
            {
                yield return 0;
            }
            _durabilityPower = GetPerkValueFromBikeData(durabilityDefaultPower, durabilityPowerPerkInfo);
            _durabilityRegen = GetPerkValueFromBikeData(durabilityDefaultRegen, durabilityRegenPerkInfo);
            StartCoroutine(C_Update());
        }

        void OnEnable()
        {
            // Every player's contacts arrive through this static event; OnContact keeps only those
            // for this unit's player.
            CrashHandler.contact += OnContact;
        }

        void OnDisable()
        {
            CrashHandler.contact -= OnContact;
        }

        private void ChangeDurabilityValue(float value)
        {
            // The clamp keeps the pool between empty and full; e.g. power 100, value 95 and +10
            // regen gives 100, and a hit of 150 gives 0.
            _durabilityValue = Mathf.Clamp(_durabilityValue + value, 0f, _durabilityPower);
        }

        private IEnumerator C_Update()
        {
            var rideUnit = parent.rideUnit;
            var player = rideUnit.ridePlayer;
            // Death and regeneration are driven only once the player is local; until then this
            // waits one frame at a time.
            while(!player.isLocal)
            {
                yield return 0;
            }
            while(true)
            {
                while(player.stateData.dead)
                {
                    _durabilityValue = 0f;
                    yield return 0;
                }
                // Each life starts with a full pool.
                _durabilityValue = _durabilityPower;
                while(!player.stateData.dead)
                {
                    if(_durabilityValue <= 0f)
                    {
                        // This is called every frame while the pool is empty, until the state
                        // reports dead.
                        Ride.instance.PlayerDie(player);
                    }
                    else if(!_hasContact)
                    {
                        // Regeneration happens only in frames with no contact; e.g. regen 5 at
                        // 0.02 s per frame adds 0.1.
                        ChangeDurabilityValue(_durabilityRegen * Time.deltaTime);
                        _contactTime = 0f;
                    }
                    else
                    {
                        _contactTime += Time.deltaTime;
                    }
                    // The flag is per frame: a contact keeps regeneration off only until the next
                    // check, unless OnContact sets it again.
                    _hasContact = false;
                    yield return 0;
                }
            }
        }

        private void OnContact(CrashHandler.ContactData data)
        {
            if(data.player != parent.rideUnit.ridePlayer)
            {
                return;
            }
            var softness = 1f;
            // softness is fixed at 1, so damage is impulse × contactRatio × data.power; e.g.
            // impulse 20, ratio 0.5 and power 2 give 20.
            var damage = data.coll.impulse.magnitude * contactRatio * data.power * softness;
            ChangeDurabilityValue(-damage);
            _hasContact = true;
        }
    }
    public class PlayerNitro : RidePlayerPerk
    {
        public float nitroEffectLength;
        public float nitroDefaultPower;
        public PerkInfo nitroPowerPerkInfo;
        public float nitroDefaultCooldown;
        public PerkInfo nitroCooldownPerkInfo;

        private float _nitroPower;
        private float _nitroCooldown;

        /// <summary>
        /// Real-time stamp of the last cooldown restart; cooldownProgress measures from here.
        /// </summary>
        private float _cooldownStartedAt;

        /// <summary>
        /// realtimeSinceStartup ignores Time.timeScale, so the cooldown keeps running while game
        /// time is slowed or paused.
        /// </summary>
        public float timer {
            get { return Time.realtimeSinceStartup; }
        }

        public float cooldownProgress {
            // e.g. a 10 s cooldown with 4 s elapsed gives 0.4; the value stays at 1 once the full
            // cooldown has passed.
            get { return Mathf.InverseLerp(0f, _nitroCooldown, timer - _cooldownStartedAt); }
        }

        public bool cooldownReady {
            get { return cooldownProgress >= 1f; }
        }

        void Start()
        {
            StartCoroutine(C_WaitForBikeData());
        }

        private IEnumerator C_WaitForBikeData()
        {
            var rideUnit = parent.rideUnit;
            while(rideUnit.bikeData == null)
            {
                yield return 0;
            }
            _nitroPower = GetPerkValueFromBikeData(nitroDefaultPower, nitroPowerPerkInfo);
            // A cooldown bonus divides the base value, so it shortens the wait.
            _nitroCooldown = GetPerkCooldownValueFromBikeData(nitroDefaultCooldown, nitroCooldownPerkInfo);
            var ride = Ride.instance;
            // The stamp keeps restarting until the countdown ends, so the first cooldown is
            // counted from race start.
            while(!ride.isRideStarted || ride.timeBeforeStart > 0f)
            {
                _cooldownStartedAt = timer;
                yield return 0;
            }
            _cooldownStartedAt = timer;
            StartCoroutine(C_UpdateBike());
        }

        private IEnumerator C_UpdateBike()
        {
            var rideUnit = parent.rideUnit;
            while(true)
            {
                // This waits out each respawn; every new bike is bound again with the perk's power
                // and effect length.
                while(rideUnit.bike == null)
                {
                    yield return 0;
                }
                var bikeNitro = rideUnit.bike.GetComponentInChildren<BikeDynamicNitro>(true);
                bikeNitro.nitroPower = _nitroPower;
                bikeNitro.effectLength = nitroEffectLength;
                // A destroyed bike component compares equal to null under Unity's rules, which
                // ends this loop so the next bike is picked up.
                while(bikeNitro != null)
                {
                    // Firing while ready restarts the cooldown, so nitroAvailable turns false in
                    // that same frame.
                    if(cooldownReady && bikeNitro.usingNitro)
                    {
                        _cooldownStartedAt = timer;
                    }
                    bikeNitro.nitroAvailable = cooldownReady;
                    yield return 0;
                }
            }
        }
    }

    public class PlayerRespawnCooldown : RidePlayerPerk
    {
        public PerkInfo respawnCooldownPerkInfo;

        void Start()
        {
            StartCoroutine(C_WaitForBikeData());
        }

        private IEnumerator C_WaitForBikeData()
        {
            var rideUnit = parent.rideUnit;
            while(rideUnit.bikeData == null)
            {
                yield return 0;
            }
            // The base respawn time is shortened by the cooldown bonus; e.g. a base of 6 s with
            // bonus 0.5 gives 4 s.
            float baseCooldown = Ride.instance.respawnTime;
            float playerRespawnCooldown = GetPerkCooldownValueFromBikeData(baseCooldown, respawnCooldownPerkInfo);
            rideUnit.ridePlayer.stateData.respawnCooldown = playerRespawnCooldown;
        }
    }
}
