/*
 * A Unity component that registers itself with App while enabled and exposes three methods, each
 * invoking its own configured delegate array for app pause, unpause or quit.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class AppListner : MonoBehaviour
    {
        public int priority;
        [MessageDelegateSettings]
        public MessageDelegate[] appPaused;
        [MessageDelegateSettings]
        public MessageDelegate[] appUnpaused;
        [MessageDelegateSettings]
        public MessageDelegate[] appQuited;

        public void InvokeAppPaused()
        {
            MessageDelegateUtils.Invoke(appPaused);
        }

        public void InvokeAppUnpaused()
        {
            MessageDelegateUtils.Invoke(appUnpaused);
        }

        public void InvokeAppQuited()
        {
            MessageDelegateUtils.Invoke(appQuited);
        }

        /// <summary>
        /// Pairs with OnDisable, so registration with App follows the component's enabled state.
        /// </summary>
        void OnEnable()
        {
            App.AddListner(this);
        }

        void OnDisable()
        {
            App.RemoveListner(this);
        }
    }
}
