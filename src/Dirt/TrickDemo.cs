/*
 * Previews a trick on a bike unit spawned under _root. Init creates the unit once from _unitInfo,
 * rebuilds it with the profile's bike and rider data, and rests the bike on its bottom point.
 * Clear holds the demo animation at time 0 with speed 0. PlayDemo runs the animation from the
 * start and keeps playing true for the clip length and then until no trick is running. PlayTrick
 * starts the chosen trick on the unit's TrickPlayer.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class TrickDemo : MonoBehaviour
	{
		[SerializeField]
		private Transform _root;

		[SerializeField]
		private Animation _demoAnimation;

		[SerializeField]
		private RideUnitInfo _unitInfo;

		private bool _playing;
		private RideUnit _unit;
		private TrickPlayer _player;

		private TrickInfo _trickInfo;

		private AnimationState state
		{
			// State of the demo animation's default clip; setting its speed and time freezes or
			// runs the demo.
			get { return _demoAnimation[_demoAnimation.clip.name]; }
		}

		public bool playing
		{
			get { return _playing; }
		}

		public void Init()
		{
			if (_root == null)
			{
				_root = this.transform;
			}

			if (_unit == null)
			{
				_unit = _unitInfo.LoadPrefab<RideUnit>().Clone();
				_unit.transform.ResetPRS(_root);
				_player = _unit.GetComponent<TrickPlayer>();
			}

			// Runs before the unit is rebuilt, so the animation and any trick left from an earlier
			// demo are stopped and reset.
			Clear();

			_unit.Init(Profile.instance.bikeData, Profile.instance.riderData);
			_unit.RecreateUnit();

			_unit.bike.transform.ResetPRS();
			var bikeSize = _unit.bike.GetComponent<BikeSize>();

			bikeSize.transform.localPosition = bikeSize.GetBottomPoint();
		}

		public void Clear()
		{
			if (_unit == null)
			{
				return;
			}

			_unit.Clear();

			_demoAnimation.Play(_demoAnimation.clip.name);

			state.speed = 0;
			state.time = 0;

			_playing = false;

			_player.StopPlaying();
		}

		public void PlayDemo()
		{
			if (!_playing)
			{
				StartCoroutine(C_PlayDemo());
			}
		}

		private IEnumerator C_PlayDemo()
		{
			_playing = true;

			_demoAnimation.Play(_demoAnimation.clip.name);

			state.time = 0;
			state.speed = 1;

			yield return new WaitForSeconds(_demoAnimation.clip.length);

			while (_player.playing)
			{
				yield return 0;
			}

			_playing = false;
		}

		public void SetTrick(TrickInfo trick)
		{
			_trickInfo = trick;
		}

		public void PlayTrick()
		{
			if (_trickInfo != null && !_player.playing)
			{
				_player.Play(_trickInfo);
			}
		}
	}
}
