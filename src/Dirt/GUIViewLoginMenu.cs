/*
 * Reflects the app's connection state on the login screen and lets the player retry the server
 * connection. While enabled it listens for app state changes and refreshes its bindings; the three
 * flags each compare the current state read from the App module.
 */
using UnityEngine;
using Vellatix.Json;
using Vellatix.Analytics;
using ObjectType = Vellatix.Analytics.AnalyticsCommand.ObjectType;
using CommandType = Vellatix.Analytics.AnalyticsCommand.CommandType;
using CommandCategory = Vellatix.Analytics.AnalyticsCommand.CommandCategory;
using Vellatix.Server;

using MelonyUtils = Vellatix.Dirt.LinqReplacement;

namespace Vellatix.Dirt
{
	public class GUIViewLoginMenu : GUIView
	{
		public AppState state
		{
			get { return AppModules.GetInstance<App>().GetState(); }
		}

		public bool loginInProcess
		{
			get { return state == AppState.ServerConnecting; }
		}

		public bool loginFailed
		{
			get { return state == AppState.ServerDisconnected; }
		}

		public bool isReady
		{
			get { return state == AppState.Ready; }
		}

		void OnEnable()
		{
			App.appStateChanged += OnAppStateChanged;
		}

		void OnDisable()
		{
			App.appStateChanged -= OnAppStateChanged;
		}

		void OnAppStateChanged(AppState state)
		{
			OnBehaviourUpdated();
		}

		public void G_ServerReconnect()
		{
			GameServer.instance.Reconnect();
			// Asks App to recompute its state once the reconnect has been requested.
			App.instance.RefreshAppState();
		}
	}
}
