// Stands in for the Facebook SDK 7.x for Unity (Facebook.Unity: FB, FB.Mobile, the result
// interfaces, AccessToken, HttpMethod): the SDK initialises, but nobody is signed in; logging in,
// Graph API calls and invites report failure to their callbacks. App events are written to the
// console.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET, POST, DELETE
	}

	public class AccessToken
	{
	}

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface IGraphResult : IResult
	{
	}

	public interface IAppInviteResult : IResult
	{
	}

	public static class FB
	{
		private const string NotSignedIn = "Facebook: not signed in on this machine";

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return false; } }

		/// <summary>
		/// The SDK calls onHideUnity when its dialogs pause the game, and may finish initialising
		/// after Init returns. This stub never calls onHideUnity, and it runs onInitComplete before
		/// Init returns.
		/// </summary>
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			IsInitialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		public static void ActivateApp()
		{
			Debug.Log("Facebook: app activated");
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Fail(callback);
		}

		public static void LogOut()
		{
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			Fail(callback);
		}

		public static void LogPurchase(float logPurchase, string currency)
		{
			Debug.Log("Facebook: purchase " + logPurchase + " " + currency);
		}

		public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
		{
			Debug.Log("Facebook: app event " + logEvent + " " + valueToSum + (parameters == null ? string.Empty : " " + string.Join(", ", parameters)));
		}

		private static void Fail<T>(FacebookDelegate<T> callback) where T : IResult
		{
			Debug.Log(NotSignedIn);
			if (callback != null)
			{
				callback((T)(IResult)new FailedResult());
			}
		}

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> onComplete = null)
			{
				Fail(onComplete);
			}
		}

		private class FailedResult : ILoginResult, IGraphResult, IAppInviteResult
		{
			public string Error { get { return NotSignedIn; } }
			public IDictionary<string, object> ResultDictionary { get { return new Dictionary<string, object>(); } }
			public string RawResult { get { return string.Empty; } }
			public bool Cancelled { get { return false; } }
			public AccessToken AccessToken { get { return null; } }
		}
	}
}
