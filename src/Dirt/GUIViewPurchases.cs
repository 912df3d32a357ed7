/*
 * Reflects the Purchases module's init, availability and busy state, and refreshes whenever that
 * module raises one of its change events. It also lets the player ask the module to check
 * availability again.
 */
using UnityEngine;

using Vellatix.Purchase;

namespace Vellatix.Dirt {
    public class GUIViewPurchases : GUIView {

        Purchases _module;
        
        public bool isInited {
            get { return _module.isInited; }
        }

        public bool isAvailable {
            get { return _module.isAvailable; }
        }

        public bool isBusy {
            get { return _module.isBusy; }
        }

        protected override void OnShow() {
            // _module is set only here, so the getters and G_CheckAvailable need the view to have
            // been shown.
            _module = Purchases.instance;
        }

        void OnEnable() {
            Purchases.inited += OnBehaviourUpdated;
            Purchases.availableChanged += OnBehaviourUpdated;
            Purchases.busyChanged += OnBehaviourUpdated;
        }

        void OnDisable() {
            Purchases.inited -= OnBehaviourUpdated;
            Purchases.availableChanged -= OnBehaviourUpdated;
            Purchases.busyChanged -= OnBehaviourUpdated;
        }

        public void G_CheckAvailable() {
            _module.CheckAvailable();
        }
    }
}
