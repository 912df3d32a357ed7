/*
 * Plays a trick on the RideUnit this component sits on. Play raises startPlayingTrick and runs a
 * coroutine that loads the trick's Rider clip reference and fades out the IK goals the trick does
 * not list. It then disables those goals along with body and head IK, fires the animator trigger
 * named after the clip, and waits for the clip's length. Finally it re-enables everything and
 * fades the goals back in. playing and currentTrick track the run, and clearing or crashing the
 * unit stops every coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
	/// <summary>
	/// Play trick animation on current unit
	/// </summary>
	public class TrickPlayer : MonoBehaviour
	{
		public event Action<TrickInfo> startPlayingTrick;

		private RideUnit _unit;

		public float blendTime = 0.5f;

		public bool playing { get; private set; }
		public TrickInfo currentTrick { get; private set; }

		private void Awake()
		{
			_unit = GetComponent<RideUnit>();
		}

		private void OnEnable()
		{
			_unit.unitCleared += StopPlaying;
			_unit.unitCrashed += StopPlaying;
		}

		private void OnDisable()
		{
			_unit.unitCleared -= StopPlaying;
			_unit.unitCrashed -= StopPlaying;
		}

		public Coroutine Play(TrickInfo item)
		{
			if (playing)
			{
				Debug.LogWarning("Already playing");
				// A second Play during a run is refused and returns null instead of being queued.
				return null;
			}

			startPlayingTrick.SafeInvoke(item);

			return StartCoroutine(C_Play(item));
		}

		public void StopPlaying()
		{
			StopAllCoroutines();

			playing = false;
		}

		private IEnumerator C_Play(TrickInfo item)
		{
			currentTrick = item;
			playing = true;

			yield return StartCoroutine(C_PlayRider(item));

			playing = false;
			currentTrick = null;
		}

		private IEnumerator C_PlayRider(TrickInfo item)
		{
			var clipRef = DBUtils.Load<ObjectRefInfo>(item, "Rider");
			
			if (clipRef == null || clipRef.target == null)
			{
				// With no rider clip the trick ends at once, and C_Play resets playing and
				// currentTrick.
				yield break;
			}

			var clip = clipRef.GetTarget<AnimationClip>();

			var riderIK = _unit.rider.GetComponent<RiderIK>();
			var animator = _unit.rider.GetComponent<Animator>();

			// The goals to fade are every AvatarIKGoal value missing from the trick's ikGoals; for
			// example, listing only the two hands leaves both feet to fade out.
			var disableGoals = EnumUtils.GetValues<AvatarIKGoal>().Except(item.ikGoals).ToArray();

			yield return StartCoroutine(C_Blend(blendTime, 
									b =>
									{
										foreach (var g in disableGoals)
										{
											// The weight falls from 1 to 0 as the blend progress
											// rises.
											riderIK.ikGoals[g].weight = 1 - b;
										}
									}));

			foreach (var g in disableGoals)
			{
				riderIK.ikGoals[g].ikEnabled = false;
			}

			riderIK.ikBody.ikEnabled = false;
			riderIK.ikHead.ikEnabled = false;

			// The animator needs a trigger with the same name as the clip.
			animator.SetTrigger(clip.name);

			yield return new WaitForSeconds(clip.length);

			foreach (var g in disableGoals)
			{
				riderIK.ikGoals[g].ikEnabled = true;
			}

			riderIK.ikBody.ikEnabled = true;
			riderIK.ikHead.ikEnabled = true;

			yield return StartCoroutine(C_Blend(blendTime,
									b =>
									{
										foreach (var g in disableGoals)
										{
											riderIK.ikGoals[g].weight = b;
										}
									}));
		}

		/// <summary>
		/// Calls update once per frame with progress from 0 to 1 over the given time, then once
		/// more with exactly 1, so the final weight is reached even when frames overshoot or time
		/// is 0. With a time of 0.5, a frame at 0.25 seconds passes 0.5.
		/// </summary>
		private IEnumerator C_Blend(float time, Action<float> update)
		{
			float startTime = Time.time;
			float endTime = startTime + time;

			while (Time.time < endTime)
			{
				update(Mathf.InverseLerp(startTime, endTime, Time.time));

				yield return 0;
			}

			update(1);
		}
	}
}
