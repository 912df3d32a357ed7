/*
 * This component builds a bike under its own transform from BikeData. It destroys previously built
 * part models, clones each part's prefab and keeps its BikePartModel components, then indexes
 * every child transform by name as an attachment point. It re-parents and positions each model
 * under the point its path names and starts a material job for the part's style. Finally it
 * initialises the child BikeConstructorComponents by priority and raises reconstructed, so
 * listeners see the finished hierarchy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using UnityEngine;

namespace Vellatix.Dirt
{
    public class BikeConstructor : MonoBehaviour
    {
        #region Public members

        public event Action reconstructed;

        /// <summary>
        /// This index is passed to the material job started for each model's style.
        /// </summary>
        public int materialIndex;

        /// <summary>
        /// When false, components flagged as physics are skipped during Reconstruct.
        /// </summary>
        public bool initPhysics;
        
        public ReadOnlyCollection<BikePartModel> models
        {
            get
            {                
                // The list is wrapped rather than copied, so the returned collection reflects
                // later rebuilds.
                return _models.AsReadOnly();
            }
        }

        public void Reconstruct(BikeData bikeData)
        {
            // clearing current bike
            foreach (var model in _models)
            {
                // Models can already have been destroyed by Unity, so Unity's null comparison
                // catches those before destruction is requested.
                if (model != null)
                {
                    model.DestroyGameObject();
                }
            }
            _models.Clear();
            _points.Clear();

            // creating models
            foreach (var part in bikeData.parts)
            {
                CreatePart(part);
            }

            // init points
            transform.GetComponentsInChildren<Transform>(true).ForEach(p => _points.AddOrSet(p.name, p));

            // init reconnecting bike parts
            foreach (BikePartModel model in _models)
            {                
                // Models are placed only after every part exists and the point map is filled,
                // because a model's path may name a transform that came from another part's
                // prefab.
                InitModel(model);
                InitModelStyle(model, bikeData);
            }

            // init components
            var components = base.GetComponentsInChildren<BikeConstructorComponent>(true);
            // Components are initialised in the order given by their priority value, so an earlier
            // component can prepare state for a later one.
            components.Sort(m => m.priority);
            foreach (var component in components)
            {
                // Non-physics components always initialise; physics components initialise only
                // when initPhysics is true.
                if (initPhysics || !component.physics)
                {
                    component.Init(transform, _points);
                }
            }

            // send event
            reconstructed.SafeInvoke();
        }
        #endregion

        #region Private members
        /// <summary>
        /// These are the attachment points, keyed by GameObject name and rebuilt in each
        /// Reconstruct from all child transforms, including inactive ones and this transform
        /// itself.
        /// </summary>
        Dictionary<string, Transform> _points = new Dictionary<string, Transform>();

        List<BikePartModel> _models = new List<BikePartModel>();

        /// <summary>
        /// This method clones the prefab at this transform and moves each active BikePartModel out
        /// of the clone onto this transform, copying this object's layer. It then destroys the
        /// clone root, which takes any non-model leftovers with it.
        /// </summary>
        void CreatePart(BikePartData bikePartData)
        {
            GameObject original = bikePartData.partInfo.LoadPrefab();
                      
            GameObject instance = ObjectUtils.Clone(original);
            instance.transform.ResetPRS(transform);

            foreach (var part in instance.GetComponentsInChildren<BikePartModel>())
            {
                _models.Add(part);
                part.transform.parent = transform;
                part.gameObject.layer = gameObject.layer;
            }

            instance.DestroySelf();
        }       

        /// <summary>
        /// If the model's path names no known point, the model falls back to this transform. Its
        /// stored local position, rotation and scale are then applied relative to the chosen
        /// parent.
        /// </summary>
        void InitModel(BikePartModel model)
        {
            string path = model.path;

            Transform parent = _points.GetValue(path);
                        
            if (parent == null)
            {
                parent = transform;
            }

            Transform t = model.transform;

            t.parent = parent;
            t.parent = parent;

            t.localPosition = model.position;
            t.localEulerAngles = model.angles;
            t.localScale = model.scale;

        }

        /// <summary>
        /// The data is found by the model's part type in bikeData, so that entry's style drives the
        /// material job using materialIndex.
        /// </summary>
        void InitModelStyle(BikePartModel model, BikeData bikeData)
        {
            BikePartInfo info = model.bikePartInfo;
            BikePartData data = bikeData.GetPart(info.partType);

            IntiBikePartMaterialJob job = new IntiBikePartMaterialJob(this, model, data.styleInfo, materialIndex, true);
            job.Start();
        }

        #endregion
    }

}
