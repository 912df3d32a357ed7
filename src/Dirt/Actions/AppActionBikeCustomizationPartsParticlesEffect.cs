/*
 * Instant action that spawns one copy of prefab for each rendered bike part model of the selected
 * upgrade type. It binds each copy's Particle Playground world object to that part's GameObject.
 */
namespace Vellatix.Dirt.Actions
{
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class AppActionBikeCustomizationPartsParticlesEffect : AppAction
    {
        public GameObject prefab;

        protected override void OnStartAction()
        {
            BikeCustomizationPositions instance = BikeCustomizationPositions.instance;
            Bike bike = instance.bike;
            Transform bikeTransform = bike.transform;
            BikePartTypeInfo type = instance.upgradeType;
            // Only parts that have a renderer and whose part info matches the upgrade type get an
            // effect; models with no part info are skipped.
            System.Collections.Generic.LinkedList<BikePartModel> models = ArrayUtils.ToLinkedList<BikePartModel>(LinqReplacement.Where<BikePartModel>(LinqReplacement.Where<BikePartModel>(bike.models, m => m.hasRenderer), delegate (BikePartModel m) {
                BikePartInfo partInfo = m.partInfo;
                return ((partInfo != null) && (partInfo.type == type));
            }));
            foreach (BikePartModel model in models)
            {
                // The clones are neither parented nor stored by this action.
                Transform effectTransform = ObjectUtils.Clone<GameObject>(this.prefab).transform;
                effectTransform.GetComponent<ParticlePlayground.PlaygroundParticlesC>().worldObject.gameObject = model.gameObject;
            }
        }

        public override bool canStart
        {
            get
            {
                return (BikeCustomizationPositions.instance != null);
            }
        }
    }
}
