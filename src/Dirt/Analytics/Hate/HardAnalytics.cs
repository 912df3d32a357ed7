/*
 * Passes game events on to analytics and to two static notifications, using five static events it
 * subscribes to while enabled. Region pings and server ping become design events when the
 * GameAnalytics module is present. Finished rides with bots go to every entry in botEvents. Fuel
 * or nitro running out raises fuelBecomeEmpty or nitroBecomeEmpty.
 */
namespace Vellatix.Dirt.Analytics.Hate
{
    using GameAnalyticsSDK;
    using Vellatix.Json;
    using System;
    using UnityEngine;

    public class HardAnalytics : MonoBehaviour
    {
        public AnalyticsEventInfo[] botEvents;
        public GameCurrencyInfo fuelCurrency;
        public GameCurrencyInfo nitroCurrency;

        /// <summary>
        /// Raised when a price can't be paid and the payment's resource is fuelCurrency.
        /// </summary>
        public static event Action fuelBecomeEmpty;

        /// <summary>
        /// Raised on every profile change while the nitro count is zero, so it can fire many times.
        /// </summary>
        public static event Action nitroBecomeEmpty;

        private void OnBestRegionChecked()
        {
            // The best region code is the first part of each event name and the measured region
            // the second, e.g. "UX:Ping:eu:us", with that region's ping as value.
            CloudRegionCode code = AppModules.GetInstance<GameNetworkHelper>().bestRegionCode;
            NetworkingPeer networkingPeer = PhotonNetwork.networkingPeer;
            if (networkingPeer == null)
            {
                Debug.LogError("No PhotonNetwork.networkingPeer");
            }
            else
            {
                System.Collections.Generic.List<Region> availableRegions = networkingPeer.AvailableRegions;
                if (availableRegions == null)
                {
                    Debug.LogError("No PhotonNetwork.networkingPeer.regions");
                }
                else
                {
                    foreach (Region region in availableRegions)
                    {
                        // Regions without a positive ping are skipped.
                        if (region.Ping > 0)
                        {
                            string eventName = string.Format("UX:Ping:{0}:{1}", code, region.Code);
                            if (this.gameAnalyticsEnabled)
                            {
                                GameAnalytics.NewDesignEvent(eventName, region.Ping);
                            }
                        }
                    }
                }
            }
        }

        private void OnCantReleasePrice(PaymentData paymentData)
        {
            if (paymentData.gameResource == this.fuelCurrency)
            {
                CommonUtils.SafeInvoke(fuelBecomeEmpty);
            }
        }

        /// <summary>
        /// Each handler added in OnEnable is removed here, so a disabled component gets none of the
        /// static events.
        /// </summary>
        private void OnDisable()
        {
            ServerProfile.profileChanged -= this.OnProfileChanged;
            GamePurchases.cantReleasePrice -= this.OnCantReleasePrice;
            RideReward.finishRide -= this.OnFinishRide;
            GameNetworkHelper.bestRegionChecked -= this.OnBestRegionChecked;
            ServerProfile.serverTimeSync -= this.OnServerTimeSync;
        }

        private void OnEnable()
        {
            ServerProfile.profileChanged += this.OnProfileChanged;
            GamePurchases.cantReleasePrice += this.OnCantReleasePrice;
            RideReward.finishRide += this.OnFinishRide;
            GameNetworkHelper.bestRegionChecked += this.OnBestRegionChecked;
            ServerProfile.serverTimeSync += this.OnServerTimeSync;
        }

        private void OnFinishRide(IPlayableInfo levelInfo)
        {
            Ride ride = Ride.instance;
            // Example: a ride with 3 bots finished in 2nd place gives "3 Bots:2 Place"; rides
            // without bots send nothing.
            int rideResultPosition = ride.localPlayer.stateData.rideResultPosition;
            int botsCount = LinqReplacement.Count<IRidePlayer>(ride.players, RidePlayerUtils.IsBot);
            if (botsCount > 0)
            {
                Hash data = new Hash();
                string eventName = string.Format("{0} Bots:{1} Place", botsCount, rideResultPosition);
                JsonBaseUtils.Set(data, "customEventName", eventName);
                AnalyticsManager manager = AppModules.GetInstance<AnalyticsManager>();
                ArrayUtils.ForEach<AnalyticsEventInfo>(this.botEvents, delegate (AnalyticsEventInfo i) {
                    // The same payload object is sent to every configured event.
                    manager.Send(i, data);
                });
            }
        }

        private void OnProfileChanged()
        {
            if (GameCountersUtils.GetCount(this.nitroCurrency) == 0)
            {
                CommonUtils.SafeInvoke(nitroBecomeEmpty);
            }
        }

        private void OnServerTimeSync()
        {
            GameServer server = AppModules.GetInstance<GameServer>();
            ServerProfile serverProfile = AppModules.GetInstance<ServerProfile>();
            Profile profile = Profile.instance;
            string host = server.host;
            CountryInfo country = profile.country;
            int serverPing = serverProfile.serverPing;
            // A negative ping, no country or an empty host skips the event; otherwise the name
            // holds the host and the country name, with the ping as value.
            if (((serverPing >= 0) && (country != null)) && !string.IsNullOrEmpty(host))
            {
                string eventName = string.Format("UX:Game server ping:{0}:{1}", host, country.name);
                if (this.gameAnalyticsEnabled)
                {
                    GameAnalytics.NewDesignEvent(eventName, serverPing);
                }
            }
        }

        public bool gameAnalyticsEnabled
        {
            get
            {
                // True only when a GameAnalytics module instance is registered.
                return (AppModules.GetInstance<GameAnalytics>() != null);
            }
        }
    }
}
