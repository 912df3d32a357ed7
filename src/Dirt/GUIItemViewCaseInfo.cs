/*
 * Binds one CaseInfo item to the UI, exposing its prices, ad offers and free-attempt state, and
 * offering actions to buy, open or skip a cooldown. Attempt data comes from the GameCases module's
 * entry for the case, looked up again on every property read rather than stored. Opening actions
 * go through HangarMenuCases.instance after a check that it exists, while the cooldown skip builds
 * a server command and hands it to the ads module. While enabled it listens to
 * GameCases.attemptsChanged so bindings refresh when attempts change.
 */
namespace Vellatix.Dirt
{
    using System.Collections.ObjectModel;
    using UnityEngine;
    using Prototype;
    using Vellatix.Binding;
    using Vellatix.Dirt.Ads;
    using Vellatix.Json;
    using Vellatix.Server;

    public class GUIItemViewCaseInfo : GUIDBItemView
    {
        // ------------------------------------------
        // PROPERTIES
        // ------------------------------------------

        public CaseInfo caseInfo
        {
            get
            {
                // The item is the one this view was given.
                return this.GetItem<CaseInfo>();
            }
        }

        public ReadOnlyCollection<CaseSlotData> unlockedSlots
        {
            get
            {
                return caseEntry.currentSlots;
            }
        }

        public PaymentData price
        {
            get
            {
                return caseInfo.price;
            }
        }

        public GameCaseEntry caseEntry
        {
            get
            {
                // Looked up through the module on every access, so values always reflect the
                // module's current state.
                return AppModules.GetInstance<GameCases>().GetCaseEntry(caseInfo);
            }
        }

        public float secondsToNextAttempt
        {
            get
            {
                return caseEntry.secondsToNextAttempt;
            }
        }

        public int currentAttempts
        {
            get
            {
                return caseEntry.currentAttempts;
            }
        }

        public int maxAttempts
        {
            get
            {
                return caseEntry.maxFreeAttempts;
            }
        }

        public bool hasFreeAttempts
        {
            get
            {
                // Any remaining attempt counts, whatever the cooldown.
                return currentAttempts > 0;
            }
        }

        public bool attemptCooldownReady
        {
            get
            {
                // Ready once the remaining cooldown is zero or less.
                return secondsToNextAttempt <= 0f;
            }
        }

        public bool canUseAttempt
        {
            get
            {
                // A free open needs both an attempt left and a finished cooldown.
                return hasFreeAttempts && attemptCooldownReady;
            }
        }

        public PaymentData multiplePrice
        {
            get
            {
                return caseInfo.multiplePrice;
            }
        }

        public int multipleCount
        {
            get
            {
                return caseInfo.multipleCount;
            }
        }

        public bool hasSkipNextUsageCooldownAds
        {
            get
            {
                // True only when the case defines such an ad target.
                return skipNextUsageCooldownAds != null;
            }
        }

        public AdsTargetInfo skipNextUsageCooldownAds
        {
            get
            {
                return caseInfo.skipNextUsageCooldownAds;
            }
        }

        public bool hasFreeCaseAds
        {
            get
            {
                // True only when the case defines a free-case ad target.
                return freeCaseAds != null;
            }
        }

        public AdsTargetInfo freeCaseAds
        {
            get
            {
                return caseInfo.freeCaseAds;
            }
        }

        public bool hasAdsBonus
        {
            get
            {
                return caseEntry.hasAdsBonus;
            }
        }

        // ------------------------------------------
        // METHODS
        // ------------------------------------------

        public void BuyCase()
        {
            // Paid single open.
            OpenCase(false, false);
        }

        public void BuyMultipleCase()
        {
            // Paid open of several cases, priced by multiplePrice.
            OpenCase(false, true);
        }

        public void GetFreeCase()
        {
            // Free open that uses one attempt.
            OpenCase(true, false);
        }

        // ------------------------------------------

        bool ChecCasesInstance()
        {
            // Without the menu module no case can be opened, so an error is logged and the caller
            // does nothing.
            if (HangarMenuCases.instance == null)
            {
                Debug.LogErrorFormat("No {0} instance", typeof(HangarMenuCases).Name);
                return false;
            }

            return true;
        }

        // ------------------------------------------

        public void GetAdsCase()
        {
            if (ChecCasesInstance())
            {
                // The ad flow is left to the menu module.
                HangarMenuCases.instance.OpenAdsCase(caseInfo);
            }
        }

        // ------------------------------------------

        public void SkipNextUsageCooldown()
        {
            // The command is built from the ad target's command info.
            ServerCommand command = GameServer.instance.CreateCommand(skipNextUsageCooldownAds.commandInfo);
            // Stores the case name under "item" in the command data so the command refers to this
            // case.
            JsonBaseUtils.Set(command.data, "item", caseInfo.name);

            // The ads module receives both the ad target and the command prepared for it.
            AppModules.GetInstance<GameAds>().ShowAds(skipNextUsageCooldownAds, command);
        }

        // ------------------------------------------

        void OpenCase(bool free, bool multiple)
        {
            if (ChecCasesInstance())
            {
                // Passes the free and multiple flags on unchanged.
                HangarMenuCases.instance.OpenCase(caseInfo, free, multiple);
            }
        }

        // ------------------------------------------

        void OnEnable()
        {
            // A change in attempts refreshes this view's bindings.
            GameCases.attemptsChanged += OnBehaviourUpdated;
        }

        void OnDisable()
        {
            // Unsubscribing keeps the static event from calling a disabled view.
            GameCases.attemptsChanged -= OnBehaviourUpdated;
        }
    }
}
