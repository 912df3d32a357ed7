/*
 * Coordinates in-app purchases as a state machine shared with platform subclasses. Each public
 * operation (availability check, item registration, purchase, transaction completion) first passes
 * the check methods. It then sets isBusy plus its own in-process flag, raises busyChanged and
 * calls a Platform method. The subclass must later call the matching protected finish method,
 * which clears both flags and raises the events. Each operation returns WaitWhile on its own
 * in-process flag, and because isBusy is shared, a new operation is refused while another runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Vellatix.Text;
using System.Linq;

namespace Vellatix.Purchase {
    public abstract partial class Purchases : MonoBehaviour, IDebuggable {
        /// <summary>
        /// Assigned through CheckGlobalInstance in Awake; Init runs only when that call returns
        /// true.
        /// </summary>
        private static Purchases _instance;
        
        private readonly List<PurchaseItemInfo> _registredItems = new List<PurchaseItemInfo>();
        
        public DebugSettings debugSettings;

        DebugSettings IDebuggable.debugSettings { get { return debugSettings; } }
        
        public static event Action inited;
        public static event Action registredItemsChanged;
        public static event Action busyChanged;
        public static event Action availableChanged;
        public static event Action<PurchaseResult> purchaseFinished;
        public static event Action<PurchaseResult> purchaseTransactionCompleted;

        public static Purchases instance { get { return _instance; } }

        public bool isInited { get; private set; }
        /// <summary>
        /// Shared lock across all four operations; CheckBusyState refuses any new operation while
        /// it is true.
        /// </summary>
        public bool isBusy { get; protected set; }
        /// <summary>
        /// The base reports not available, so CheckProcessState fails until a subclass overrides
        /// this.
        /// </summary>
        public virtual bool isAvailable { get { return false; } }
        public bool checkingAvailable { get; private set; }
        public bool registrationInProcess { get; private set; }
        public bool purchaseInProcess { get; private set; }
        public bool transactionCompleteInProcess { get; private set; }

        public ReadOnlyCollection<PurchaseItemInfo> registredItems { get { return _registredItems.AsReadOnly(); } }
        
        private void Awake() {
            if (MonoBehaviourUtils.CheckGlobalInstance(this, ref _instance)) {
                Init();
            }
        }

        protected virtual void Init() {}

        protected void OnInit() {
            if (isInited) {
                return;
            }
            
            isInited = true;
            inited.SafeInvoke();
        }

        public bool CheckInitState() {
            if (!isInited) {
                DebuggableUtils.LogWarning(this, "Purchases module is not inited");
                return false;
            }
            
            return true;
        }

        public bool CheckBusyState() {
            if (isBusy) {
                DebuggableUtils.LogWarning(this, "Purchases module is busy");
                return false;
            }

            return true;
        }

        public bool CheckAvailableState() {
            if (!isAvailable) {
                DebuggableUtils.LogWarning(this, "Purchases module is not available");
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// The first failing check logs its warning and short-circuits the rest; for example, a
        /// module that is both not inited and busy logs only the init warning.
        /// </summary>
        public bool CheckProcessState() {
            return CheckInitState() && CheckAvailableState() && CheckBusyState();
        }

        /// <summary>
        /// Unlike the other operations, this skips CheckAvailableState, since availability is what
        /// it is finding out.
        /// </summary>
        public Coroutine CheckAvailable() {
            if (CheckInitState() && CheckBusyState()) {
                isBusy = true;
                checkingAvailable = true;
                busyChanged.SafeInvoke();
                
                PlatformCheckAvailable();
            }

            return this.WaitWhile(p => p.checkingAvailable);
        }
        
        /// <summary>
        /// Platform code must call this to end CheckAvailable; until then isBusy stays true and
        /// every other operation is refused.
        /// </summary>
        protected void PlatformCheckAvailableFinished() {
            checkingAvailable = false;
            isBusy = false;
            availableChanged.SafeInvoke();
            busyChanged.SafeInvoke();
        }

        public virtual bool CanRegisterItems() {
            return CheckProcessState();
        }
        
        /// <summary>
        /// Replaces rather than merges: previous items are cleared, and each new item starts with
        /// available false for the platform step to set.
        /// </summary>
        public Coroutine RegisterPurchases(IEnumerable<IPurchase> items) {
            if (CanRegisterItems()) {
                registrationInProcess = true;
                isBusy = true;
                _registredItems.Clear();
                _registredItems.SetItems(items.Select(i => new PurchaseItemInfo {
                    target = i,
                    key = i.key,
                    available = false
                }));
                DebuggableUtils.LogFormat(this, "Start registration for items: {0}", _registredItems.PrintAll(r => r.key));

                busyChanged.SafeInvoke();
                registredItemsChanged.SafeInvoke();
                
                PlatformRegisterPurchases();
            }
            
            return this.WaitWhile(p => p.registrationInProcess);
        }

        /// <summary>
        /// Logs only the items the platform marked available, then releases the lock; items left
        /// unavailable stay in the list.
        /// </summary>
        protected void OnPlatformRegisterPurchasesFinished() {
            DebuggableUtils.LogFormat(this, "Registred items: {0}", _registredItems.Where(i => i.available).PrintAll(i => i.key + ": " + PrintPurchaseData(i)));
            registrationInProcess = false;
            isBusy = false;
            registredItemsChanged.SafeInvoke();
            busyChanged.SafeInvoke();
        }
        
        public IPurchase GetPurchaseItem(string key) {
            var info = GetItemInfo(key);
            return info == null ? null : info.target;
        }

        /// <summary>
        /// Linear search by key; with duplicate keys the first registered entry wins, and an
        /// unknown key gives null.
        /// </summary>
        public PurchaseItemInfo GetItemInfo(string key) {
            return _registredItems.FirstOrDefault(i => i.key == key);
        }

        public PurchaseItemInfo GetItemInfo(IPurchase item) {
            return GetItemInfo(item.key);
        }

        /// <summary>
        /// Fallback price text with two decimals in the current culture, e.g. a price of 0.99 gives
        /// "0.99 $"; a missing item or target gives "---".
        /// </summary>
        public virtual string GetPurchasePriceTitle(PurchaseItemInfo item) {
            if (item == null || item.target == null) {
                return "---";
            }
            return string.Format("{0:0.00} $", item.target.price);
        }

        public virtual string PrintPurchaseData(PurchaseItemInfo info) {
            return info.data != null ? info.data.ToString() : "[Null]";
        }
        
        /// <summary>
        /// The base ignores item and checks only module state; overrides can add per-item rules.
        /// </summary>
        protected virtual bool CanPurchaseItem(IPurchase item) {
            return CheckProcessState();
        }

        public Coroutine Purchase(IPurchase item) {
            return Purchase(item, null);
        }
        
        /// <summary>
        /// payload goes unchanged to PlatformPurchase; the single-argument overload sends null.
        /// </summary>
        public Coroutine Purchase(IPurchase item, string payload) {
            if (CanPurchaseItem(item)) {
                purchaseInProcess = true;
                isBusy = true;
                DebuggableUtils.LogFormat(this, "Start purchase item: {0} ({1})", item, item.key);
                busyChanged.SafeInvoke();
                PlatformPurchase(item, payload);
            }
            
            return this.WaitWhile(p => p.purchaseInProcess);
        }
        
        /// <summary>
        /// Flags are cleared before purchaseFinished fires, so handlers can start another
        /// operation, such as CompleteTransaction, from inside the event.
        /// </summary>
        protected void OnPlatformPurchaseFinished(PurchaseResult result) {
            purchaseInProcess = false;
            isBusy = false;
            DebuggableUtils.LogFormat(this, "Finish purcase item: {0}; success: {1}; error: {2}", result.item, result.isSucceed, result.error);
            purchaseFinished.SafeInvoke(result);
            busyChanged.SafeInvoke();
        }

        protected virtual bool CanCompleteTransaction(IPurchase item) {
            return CheckProcessState();
        }

        /// <summary>
        /// transcationData is forwarded unchanged to PlatformCompleteTransaction; the outcome
        /// returns through OnPlatformCompleteTransactionFinished.
        /// </summary>
        public Coroutine CompleteTransaction(IPurchase item, object transcationData) {
            if (CanCompleteTransaction(item)) {
                isBusy = true;
                transactionCompleteInProcess = true;
                DebuggableUtils.LogFormat(this, "Start complete transaction: {0}", item);
                busyChanged.SafeInvoke();
                PlatformCompleteTransaction(item, transcationData);
            }
            
            return this.WaitWhile(p => p.transactionCompleteInProcess);
        }
        
        /// <summary>
        /// The lock is released before purchaseTransactionCompleted fires, so handlers can start a
        /// new operation.
        /// </summary>
        protected void OnPlatformCompleteTransactionFinished(PurchaseResult result) {
            DebuggableUtils.LogFormat(this, "Tranasction completed: {0}", result.isSucceed);
            isBusy = false;
            transactionCompleteInProcess = false;
            purchaseTransactionCompleted.SafeInvoke(result);
            busyChanged.SafeInvoke();
        }

        /// <summary>
        /// key is copied from target at registration, while data and available are left for the
        /// platform step to fill.
        /// </summary>
        public class PurchaseItemInfo {
            public string key;
            public IPurchase target;
            public object data;
            public bool available;
        }
    }
}
