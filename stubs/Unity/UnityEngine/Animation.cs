// Stands in for the Unity engine (UnityEngine animation: Animator, legacy Animation, clips, IK goals). Plain: parameters and states kept, nothing animated.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AvatarIKGoal
	{
		LeftFoot = 0,
		RightFoot = 1,
		LeftHand = 2,
		RightHand = 3
	}

	public enum AvatarIKHint
	{
		LeftKnee = 0,
		RightKnee = 1,
		LeftElbow = 2,
		RightElbow = 3
	}

	public class AnimationClip : Object
	{
		[SerializeField] float _length;

		public float length { get { return _length; } }
	}

	public struct AnimatorStateInfo
	{
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, int> _integers = new Dictionary<string, int>();
		readonly HashSet<string> _triggers = new HashSet<string>();

		public Vector3 bodyPosition { get; set; }
		public Quaternion bodyRotation { get; set; }

		public void SetTrigger(string name) { _triggers.Add(name); }
		public void SetInteger(string name, int value) { _integers[name] = value; }

		/// <summary>
		/// Empty here, so time never advances, unlike Unity's Animator.Update.
		/// </summary>
		public void Update(float deltaTime)
		{
		}

		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
		public void SetIKHintPosition(AvatarIKHint hint, Vector3 hintPosition) { }
		public void SetIKHintPositionWeight(AvatarIKHint hint, float value) { }
		public void SetLookAtPosition(Vector3 lookAtPosition) { }
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight) { }
	}

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
		{
		}
	}

	public class AnimationState
	{
		public AnimationClip clip { get; set; }
		public string name { get; set; }
		public float time { get; set; }
		public float speed { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
	}

	// Legacy animation component: a state per clip name, nothing plays.
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

		public AnimationClip clip;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!_states.TryGetValue(name, out state) && clip != null && clip.name == name)
					_states[name] = state = new AnimationState { clip = clip, name = name, speed = 1f };
				return state;
			}
		}

		public bool isPlaying { get; private set; }

		/// <summary>
		/// Once a Play call succeeds, isPlaying stays true, since nothing plays to an end here; in
		/// Unity it turns false when a clip that does not loop finishes.
		/// </summary>
		public bool Play(string animation)
		{
			isPlaying = this[animation] != null;
			return isPlaying;
		}
	}
}
