/*
 * Compares the screen's aspect ratio with the build's limits to report whether the view should be
 * widened or narrowed. It refreshes when NGUI reports a screen resize while enabled.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIViewAspectRatio : GUIView
	{
		public float currentAspectRatio
		{
			get
			{
				// For example, 1920 by 1080 gives about 1.78.
				return (float)Screen.width/Screen.height;
			}
		}

		public BuildInfo buildInfo
		{
			get
			{
				return App.instance.buildInfo;
			}
		}
		
		public float minAspectRatio
		{
			get
			{
				return buildInfo.minAspectRatio;
			}
		}
		
		public float maxAspectRatio
		{
			get
			{
				return buildInfo.maxAspectRatio;
			}
		}

		public bool shouldIncrease
		{
			get
			{
				// A minimum of 0 or less disables this check; the maximum below works the same
				// way.
				return minAspectRatio > 0 && currentAspectRatio < minAspectRatio;
			}
		}

		public bool shouldDecrease
		{
			get
			{
				return maxAspectRatio > 0 && currentAspectRatio > maxAspectRatio;
			}
		}

		public bool shouldResize
		{
			get
			{
				return shouldIncrease || shouldDecrease;
			}
		}

		void OnEnable()
		{
			UICamera.onScreenResize += OnBehaviourUpdated;
		}

		void OnDisable()
		{
			UICamera.onScreenResize -= OnBehaviourUpdated;
		}
	}
}
