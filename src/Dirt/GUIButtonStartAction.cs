/*
 * Starts the AppActions action named by target, either on click or when StartAction is called
 * directly. The current values of the property delegates are passed as arguments, in array order.
 */
using UnityEngine;
using System.Linq;

namespace Vellatix.Dirt {
    public class GUIButtonStartAction : MonoBehaviour {
        [NotNullField]
        public AppActionInfo target;
        public bool silent;
        public PropertyDelegate[] propeties;

        private void Awake() {
            // A null array becomes empty, so StartAction then passes no arguments.
            propeties = propeties ?? new PropertyDelegate[0];
            propeties.ForEach(p => p.Initialize<object>());
        }

        private void OnClick() {
            StartAction();
        }

        public void StartAction() {
            var actions = AppModules.GetInstance<AppActions>();

            // Values are read fresh on every start.
            var data = propeties
                .Select(PropertyDelegateUtils.Get<object>)
                .ToArray();

            actions.StartAction(target, silent, data);
        }
    }
}
