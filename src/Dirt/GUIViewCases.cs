/*
 * Lists all cases from the database and exposes the case currently selected in the HangarMenuCases
 * module, along with the first case that can be opened for free right now. The module is captured
 * when the view is shown, and the source counts as enabled only once it is present. While enabled,
 * the view refreshes when the module reports that the selected case has changed.
 */
namespace Vellatix.Dirt
{
    using System.Collections.ObjectModel;
    using UnityEngine;
    using Prototype;
    using Vellatix.Binding;

    public class GUIViewCases : GUIView
    {
        // ------------------------------------------
        // PROPERTIES
        // ------------------------------------------

        public ReadOnlyCollection<CaseInfo> cases
        {
            get
            {
                // Read from the database on every access.
                return DB.GetItems<CaseInfo>();
            }
        }

        public HangarMenuCases casesModule
        {
            get
            {
                return _casesModule;
            }
        }

        public bool hasFreeCase
        {
            get
            {
                return currentFreeCase != null;
            }
        }

        public CaseInfo currentFreeCase
        {
            get
            {
                // Takes the first entry in the module's order that has an attempt left and no
                // cooldown remaining.
                GameCaseEntry entry = AppModules.GetInstance<GameCases>().cases.FirstOrDefault(c => c.currentAttempts > 0 && c.secondsToNextAttempt <= 0f);

                // GameUtils.SafeGet reads info from the entry; hasFreeCase treats a null result as
                // no free case.
                return GameUtils.SafeGet(entry, c => c.info);
            }
        }

        public override bool sourceEnabled
        {
            get
            {
                // The properties that read the module need it captured, which happens in OnShow.
                return base.sourceEnabled && casesModule != null;
            }
        }

        public CaseInfo currentCase
        {
            get
            {
                return casesModule.currentCase;
            }

            set
            {
                // Selection lives in the module, and changing it raises currentCaseChanged, which
                // refreshes this view.
                casesModule.currentCase = value;
            }
        }

        public bool openMultipleLastTime
        {
            get
            {
                return casesModule.openMultipleLastTime;
            }
        }

        // ------------------------------------------
        // INTERNAL
        // ------------------------------------------

        HangarMenuCases _casesModule;

        // ------------------------------------------

        protected override void OnShow()
        {
            // Captured again on every show.
            _casesModule = HangarMenuCases.instance;
        }

        // ------------------------------------------

        void OnEnable()
        {
            // A change of the selected case refreshes this view's bindings.
            HangarMenuCases.currentCaseChanged += OnBehaviourUpdated;
        }

        void OnDisable()
        {
            HangarMenuCases.currentCaseChanged -= OnBehaviourUpdated;
        }

        // ------------------------------------------

        public void SelectFreeCase()
        {
            // currentFreeCase is computed again after this check, so the entry search runs twice.
            if (hasFreeCase)
            {
                currentCase = currentFreeCase;
            }
        }
    }
}
