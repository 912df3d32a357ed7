/*
 * Wraps one Appnext rewarded video for a single ad target. Awake creates the video for placementId
 * and starts loading it, OnEnable and OnDisable attach and detach the SDK event handlers, and
 * ShowAds marks the target as showing and stores a callback. Whichever of the closed, error or
 * video-ended events arrives first while showing delivers the result once, and later events are
 * ignored until the next ShowAds.
 */
using appnext;
using System;
using UnityEngine;

namespace Vellatix.Dirt.Ads.Appnext
{
    public class AppnextAdsTarget : MonoBehaviour
    {
        public AdsTargetInfo targetInfo;
        public string placementId;

        private RewardedVideo _rewardedVideo;

        public bool ready
        {
            get { return _rewardedVideo.isAdLoaded(); }
        }

        public bool showing
        {
            get { return _showing; }
        }

        private Action<bool> _callback;

        private bool _showing;

        private void Awake()
        {
            // Awake runs before OnEnable, so the video object exists before the handlers are
            // attached to it.
            _rewardedVideo = new RewardedVideo(placementId);
            _rewardedVideo.loadAd();
        }

        void OnEnable()
        {
            _rewardedVideo.onAdLoadedDelegate += OnAdLoaded;
            _rewardedVideo.onAdClickedDelegate += OnAdClicked;
            _rewardedVideo.onAdClosedDelegate += OnAdClosed;
            _rewardedVideo.onAdErrorDelegate += OnAdError;
            _rewardedVideo.onVideoEndedDelegate += OnVideoEnded;
        }

        void OnDisable()
        {
            _rewardedVideo.onAdLoadedDelegate -= OnAdLoaded;
            _rewardedVideo.onAdClickedDelegate -= OnAdClicked;
            _rewardedVideo.onAdClosedDelegate -= OnAdClosed;
            _rewardedVideo.onAdErrorDelegate -= OnAdError;
            _rewardedVideo.onVideoEndedDelegate -= OnVideoEnded;
        }

        /// <summary>
        /// Calling again while a show is pending replaces the stored callback, so the earlier
        /// caller never receives a result.
        /// </summary>
        public void ShowAds(Action<bool> callback)
        {
            _showing = true;
            _callback = callback;
            _rewardedVideo.showAd();
        }

        private void OnAdLoaded(Ad ad)
        {
            Debug.Log("OnAdLoaded " + targetInfo);
        }
        private void OnAdClicked(Ad ad)
        {
            Debug.Log("OnAdClicked " + targetInfo);
        }
        private void OnAdClosed(Ad ad)
        {
            Debug.Log("OnAdClosed " + targetInfo);
            AdsResult(false);
        }
        private void OnAdError(Ad ad, string error)
        {
            Debug.Log("OnAdError " + targetInfo + " " + error);
            AdsResult(false);
        }

        private void OnVideoEnded(Video ad)
        {
            Debug.Log("OnVideoEnded " + targetInfo);
            AdsResult(true);
        }

        /// <summary>
        /// Only a finished video reports true, while a close or an error reports false. The
        /// _showing check lets the first event win, so a video that ends and is then closed gives a
        /// single true.
        /// </summary>
        private void AdsResult(bool result)
        {
            if (_showing)
            {
                _showing = false;
                _callback.SafeInvoke(result);
                _callback = null;
            }
        }
    }
}
