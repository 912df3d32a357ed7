// Stands in for Unity Ads (UnityEngine.Advertisements): no ad is ever ready unless a test sets
// testAdReady; showing reports the result to the caller's callback (Failed when no ad is ready).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed, Skipped, Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		// Set only by tests: an ad is then ready in every zone and is watched to the end.
		public static bool testAdReady;

		public static bool isInitialized { get; private set; }
		public static bool isShowing { get { return false; } }

		public static void Initialize(string appId, bool testMode)
		{
			Debug.Log("Unity Ads: initialised " + appId);
			isInitialized = true;
		}

		public static bool IsReady(string placementId)
		{
			return isInitialized && testAdReady;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			var result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
			Debug.Log("Unity Ads: show " + placementId + ": " + result);
			if (showOptions != null && showOptions.resultCallback != null)
			{
				showOptions.resultCallback(result);
			}
		}
	}
}
