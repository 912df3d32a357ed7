/*
 * Binds an AbilityInfo item to the matching Ability on the local player's unit and shows that
 * ability's use, count, unlock and cooldown state. The ability is looked up again when the item
 * changes, when the view is enabled and when ride units are created. It stays null until a ride
 * has a local unit, and it is cleared on disable. A state change of that ability, or the creation
 * of new units, calls OnBehaviourUpdated to refresh the view.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewAbilityInfo : GUIItemView
	{
		private Ability _ability;

		public AbilityInfo info
		{
			get
			{
				return GetItem<AbilityInfo>();
			}
		}

		public override bool sourceEnabled
		{
			get
			{
				// The other getters dereference _ability, so they can only be read while this is
				// true.
				return base.sourceEnabled && _ability != null;
			}
		}

		public bool abilityEnabled
		{
			get
			{
				return _ability.abilityEnabled;
			}
		}

		public bool unlocked
		{
			get
			{
				// A free-use module counts as unlocked whatever the info's lock state.
				return _ability.module.freeUse || LocakableUtils.IsUnlocked(info);
			}
		}

		public bool isUsing
		{
			get
			{
				return _ability.isUsing;
			}
		}

		public int count
		{
			get
			{
				return _ability.count;
			}
		}

		public bool hasEnoughCount
		{
			get
			{
				return count > 0 || _ability.module.freeUse;
			}
		}

		public float cooldownProgress
		{
			get
			{
				return _ability.cooldownProgress;
			}
		}

		public float cooldownProgressLeft
		{
			get
			{
				return 1f - cooldownProgress;
			}
		}

		public bool hasCooldown
		{
			get
			{
				return cooldownProgress < 1f;
			}
		}

		public float cooldownSecondsLength
		{
			get
			{
				return _ability.cooldown;
			}
		}

		public float cooldownSecondsLeft
		{
			get
			{
				// Turns the remaining fraction into seconds: with a 10-second cooldown at progress
				// 0.3, the 0.7 left gives 7 seconds.
				return Mathf.Lerp(0f, cooldownSecondsLength, cooldownProgressLeft);
			}
		}

		protected override void OnUpdateItem()
		{
			InitAbility();
		}

		private void InitAbility()
		{
			Ride ride = Ride.instance;
			if (ride == null || ride.localPlayer == null || ride.localPlayer.unit == null)
			{
				return;
			}
			RideUnitAbilities abilities = ride.localPlayer.unit.GetComponent<RideUnitAbilities>();
			_ability = abilities.GetAbility(info);
		}

		private void OnEnable()
		{
			Ride.unitsCreated += OnUnitsCreated;
			Ability.abilityStateChanged += OnAbilityChanged;
			InitAbility();
		}

		private void OnDisable()
		{
			Ride.unitsCreated -= OnUnitsCreated;
			Ability.abilityStateChanged -= OnAbilityChanged;
			_ability = null;
		}

		private void OnAbilityChanged(Ability ability)
		{
			if (ability == _ability)
			{
				OnBehaviourUpdated();
			}
		}

		private void OnUnitsCreated()
		{
			InitAbility();
			OnBehaviourUpdated();
		}
	}
}
