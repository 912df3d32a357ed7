// Stands in for the appnext SDK (appnext.Ad, Video, RewardedVideo): no video is ever loaded unless a
// test sets RewardedVideo.testAdLoaded; loading and showing report to the delegates at once.
using System;
using UnityEngine;

namespace appnext
{
	public class Ad
	{
		public Ad(string placementId)
		{
			this.placementId = placementId;
		}

		public string placementId { get; private set; }
	}

	public class Video : Ad
	{
		public Video(string placementId) : base(placementId)
		{
		}
	}

	public class RewardedVideo : Video
	{
		// Set only by tests: a video is then loaded, and a shown one is watched to the end.
		public static bool testAdLoaded;

		public event Action<Ad> onAdLoadedDelegate;
		public event Action<Ad> onAdClickedDelegate;
		public event Action<Ad> onAdClosedDelegate;
		public event Action<Ad, string> onAdErrorDelegate;
		public event Action<Video> onVideoEndedDelegate;

		public RewardedVideo(string placementId) : base(placementId)
		{
		}

		public bool isAdLoaded()
		{
			return testAdLoaded;
		}

		public void loadAd()
		{
			if (isAdLoaded())
			{
				if (onAdLoadedDelegate != null)
				{
					onAdLoadedDelegate(this);
				}
			}
			else
			{
				Error("No ads");
			}
		}

		public void showAd()
		{
			if (!isAdLoaded())
			{
				Error("No ad loaded");
				return;
			}
			Debug.Log("appnext: video " + placementId + " watched");
			if (onVideoEndedDelegate != null)
			{
				onVideoEndedDelegate(this);
			}
			if (onAdClosedDelegate != null)
			{
				onAdClosedDelegate(this);
			}
		}

		private void Error(string error)
		{
			Debug.Log("appnext: " + placementId + ": " + error);
			if (onAdErrorDelegate != null)
			{
				onAdErrorDelegate(this, error);
			}
		}
	}
}
