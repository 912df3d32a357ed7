// Stands in for the GameAnalytics SDK for Unity (GameAnalyticsSDK: GameAnalytics, GAResourceFlowType,
// Setup.Settings): events are written to the console.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAResourceFlowType
	{
		Source = 1, Sink = 2
	}

	public class GameAnalytics : MonoBehaviour
	{
		/// <summary>
		/// This is a new, empty Settings object rather than the SDK's Settings asset loaded from
		/// the project's resources, so ResourceItemTypes starts empty.
		/// </summary>
		private static readonly Setup.Settings _settings = new Setup.Settings();

		public static Setup.Settings SettingsGA { get { return _settings; } }

		public static void Initialize()
		{
			Debug.Log("GameAnalytics: initialised");
		}

		public static void NewDesignEvent(string eventName)
		{
			Debug.Log("GameAnalytics: design " + eventName);
		}

		public static void NewDesignEvent(string eventName, float eventValue)
		{
			Debug.Log("GameAnalytics: design " + eventName + " = " + eventValue);
		}

		public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
		{
			Debug.Log("GameAnalytics: resource " + flowType + " " + amount + " " + currency + " " + itemType + " " + itemId);
		}

		public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
		{
			Debug.Log("GameAnalytics: business " + amount + " " + currency + " " + itemType + " " + itemId + " " + cartType);
		}

		public static void SetCustomDimension01(string customDimension)
		{
			Debug.Log("GameAnalytics: custom dimension 01 = " + customDimension);
		}
	}
}

namespace GameAnalyticsSDK.Setup
{
	public class Settings
	{
		public List<string> ResourceItemTypes = new List<string>();
	}
}
