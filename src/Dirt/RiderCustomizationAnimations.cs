/*
 * Whenever the rider's suit changes, fires the SuitChanged trigger on the rider's Animator and
 * sets SuitIndex to the new suit's index.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RiderCustomizationAnimations : MonoBehaviour
    {
        RiderCustomizationPositions _customization;
                
        public Rider rider
        {
            get
            {
                return _customization.rider;
            }
        }

        void Awake()
        {
            _customization = GetComponent<RiderCustomizationPositions>();
        }

        void OnEnable()
        {
            RiderCustomizationPositions.suitChanged += OnSuitChanged;
        }

        void OnDisable()
        {
            RiderCustomizationPositions.suitChanged -= OnSuitChanged;
        }

        /// <summary>
        /// Looks up the Animator on each call rather than caching it, because the rider is read
        /// from the customization each time.
        /// </summary>
        void OnSuitChanged()
        {
            var animator = rider.GetComponent<Animator>();
            var suit = _customization.riderData.info;
            animator.SetTrigger("SuitChanged");
            animator.SetInteger("SuitIndex", suit.index);
        }
    }
}
