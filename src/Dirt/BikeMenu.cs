/*
 * This scene singleton holds the bike being edited in the menu. ResetBikeData copies the profile's
 * current bike parts into a fresh working BikeData. RecreateCurrentBike rebuilds the displayed
 * bike from that data under bikePoint and then raises bikeChanged, which also fires when
 * showFullStats changes. ResetBikeData has to run before RecreateCurrentBike, because the working
 * data is null until then.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{	
	public class BikeMenu : MonoBehaviour
	{
        #region Static members

        public static BikeMenu instance
        {
            get;
            private set;
        }

        #endregion

        #region MonoBehaviour

        void Awake()
        {
            // The most recently awakened menu becomes the static instance.
            instance = this;
        }

        #endregion

        #region Public members
        
        public static event Action bikeChanged;

        public Transform bikePoint;
        
        public Transform rotationPoint;

        public BikeData bikeData
        {
            get
            {
                return _bikeData;
            }
        }

        public void ResetBikeData()
        {
            _bikeData = new BikeData();
            var currentData = AppModules.GetInstance<ProfileBike>().currentBikeData;
            // Parts go into a new list, so adding or removing parts here leaves the profile's list
            // unchanged. The BikePartData objects themselves are still shared with the profile.
            currentData.parts.ForEach(_bikeData.parts.Add);
        }

        public void RecreateCurrentBike()
        {
            if (_currentBike != null)
            {
                // Destroy is deferred to the end of the frame, so the old bike briefly coexists
                // with the new one.
                UnityEngine.Object.Destroy(_currentBike);
            }

            _currentBike = new GameObject("CurrentBike");
            _currentBike.transform.ResetPRS(bikePoint);

            var constructor = _currentBike.AddComponent<BikeConstructor>();
            
            constructor.Reconstruct(_bikeData);

            // The layer is applied after Reconstruct so that every part it just created is
            // included.
            _currentBike.SetChildrenLayer(bikePoint.gameObject.layer);

            ResetBikePlacement();

            bikeChanged.SafeInvoke();
        }

        /// <summary>
        /// This needs a bike to exist, since it reads the current bike's transform.
        /// </summary>
        public void ResetBikePlacement()
        {
            BikeUtils.ResetBikeLocalPosition(_currentBike.transform);
        } 

        public void SaveCurrentBike()
        {
            AppModules.GetInstance<ProfileBike>().SaveCurrentBike();
            
        }

        public bool showFullStats
        {
            get
            {
                return _showFullStats;
            }
            set
            {
                // Only an actual change of value raises bikeChanged.
                if (_showFullStats != value)
                {
                    _showFullStats = value;
                    bikeChanged.SafeInvoke();
                }
            }
        }

        #endregion

        #region Private members
        
        GameObject _currentBike;

        BikeData _bikeData;        

        bool _showFullStats;

        #endregion
    }
}
