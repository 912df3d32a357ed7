using System.Collections;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// A GUI animation driven by progress from 0 to 1: Play moves it to 1 (forward) or back to 0
	/// over duration seconds of real time. Initialize runs once before the first progress is set;
	/// while it fails the effect does nothing.
	/// </summary>
	public abstract class GUIEffect : MonoBehaviour
	{
		public float duration = 0.25f;

		float _progress;
		bool _initCalled;
		bool _initialized;
		Coroutine _play;

		public float progress
		{
			get { return _progress; }
			set { Apply(value); }
		}

		protected virtual bool Initialize()
		{
			return true;
		}

		protected abstract void SetProgress(float percent);

		/// <summary>
		/// Stops playing and jumps to percent of the way in that direction: forward from 0, back
		/// from 1.
		/// </summary>
		public void SetProgress(bool forward, float percent)
		{
			Stop();
			Apply(forward ? percent : 1 - percent);
		}

		/// <summary>
		/// Null when there is nothing to play; an inactive object jumps to the end at once.
		/// </summary>
		public Coroutine Play(bool forward)
		{
			Stop();
			if (duration <= 0 || !gameObject.activeInHierarchy)
			{
				Apply(forward ? 1 : 0);
				return null;
			}

			_play = StartCoroutine(C_Play(forward ? 1 : 0));
			return _play;
		}

		public void Stop()
		{
			if (_play != null)
			{
				StopCoroutine(_play);
				_play = null;
			}
		}

		IEnumerator C_Play(float target)
		{
			float time = Time.realtimeSinceStartup;
			// Starts from the current progress, so a reversed play takes only the way back.
			while (_progress != target)
			{
				yield return null;

				float now = Time.realtimeSinceStartup;
				float step = (now - time) / duration;
				Apply(Mathf.Abs(target - _progress) <= step ? target : _progress + Mathf.Sign(target - _progress) * step);
				time = now;
			}
			_play = null;
		}

		void Apply(float value)
		{
			if (!_initCalled)
			{
				_initCalled = true;
				_initialized = Initialize();
			}

			_progress = value;
			if (_initialized)
			{
				SetProgress(value);
			}
		}
	}
}
