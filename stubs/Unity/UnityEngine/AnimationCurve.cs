// Stands in for the Unity engine (UnityEngine.AnimationCurve, Keyframe, WrapMode): Hermite curve between keys.
using System;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	/// <summary>
	/// Keyframes here have no weight fields, so every segment is evaluated as an unweighted cubic
	/// Hermite; Unity's Keyframe also supports weighted tangents.
	/// </summary>
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f)
		{
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] _keys;

		public AnimationCurve() : this(new Keyframe[0])
		{
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public WrapMode preWrapMode { get; set; }
		public WrapMode postWrapMode { get; set; }

		public Keyframe[] keys
		{
			get { return (Keyframe[])_keys.Clone(); }
			set
			{
				_keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				Array.Sort(_keys, (a, b) => a.time.CompareTo(b.time));
			}
		}

		public int length { get { return _keys.Length; } }

		public Keyframe this[int index] { get { return _keys[index]; } }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
		}

		public float Evaluate(float time)
		{
			if (_keys.Length == 0)
				return 0f;
			if (_keys.Length == 1)
				return _keys[0].value;
			float start = _keys[0].time, end = _keys[_keys.Length - 1].time;
			if (time < start)
				time = Wrap(time, start, end, preWrapMode);
			else if (time > end)
				time = Wrap(time, start, end, postWrapMode);
			if (time <= start)
				return _keys[0].value;
			if (time >= end)
				return _keys[_keys.Length - 1].value;
			int i = 1;
			while (_keys[i].time < time)
				i++;
			Keyframe k0 = _keys[i - 1], k1 = _keys[i];
			float dt = k1.time - k0.time;
			if (dt <= 0f)
				return k1.value;
			float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
				return k0.value;
			return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * dt * k0.outTangent
				+ (t3 - t2) * dt * k1.inTangent + (-2f * t3 + 3f * t2) * k1.value;
		}

		static float Wrap(float time, float start, float end, WrapMode mode)
		{
			float length = end - start;
			if (length <= 0f)
				return start;
			if (mode == WrapMode.Loop)
				return start + Mathf.Repeat(time - start, length);
			if (mode == WrapMode.PingPong)
			{
				float t = Mathf.Repeat(time - start, length * 2f);
				return start + (t > length ? length * 2f - t : t);
			}
			return time;
		}
	}
}
