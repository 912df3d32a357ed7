/*
 * Coroutine action that flies the bike's rendered part models of the currently selected upgrade
 * type outward from the bike while shrinking them to nothing over effectTime seconds of game time.
 * With inverse set, the same motion plays backwards. The model list is filtered once at the start,
 * and on each update UpdateModel places every model along its path.
 */
namespace Vellatix.Dirt.Actions
{
    using System.Collections;
    using UnityEngine;

    public class AppActionBikeCustomizationPartsMovingEffect : AppActionCoroutine
    {
        public bool inverse;
        public float effectTime = 0.25f;
        public float distance = 4f;

        protected override IEnumerator C_Action()
        {
            BikeCustomizationPositions customization = BikeCustomizationPositions.instance;
            Bike bike = customization.bike;
            Transform bikeTransform = bike.transform;
            BikePartTypeInfo type = customization.upgradeType;
            System.Collections.Generic.LinkedList<BikePartModel> models = ArrayUtils.ToLinkedList<BikePartModel>(LinqReplacement.Where<BikePartModel>(LinqReplacement.Where<BikePartModel>(bike.models, m => m.hasRenderer), delegate (BikePartModel m) {
                BikePartInfo partInfo = m.partInfo;
                return ((partInfo != null) && (partInfo.type == type));
            }));
            yield return MonoBehaviourUtils.StartGameTimeUpdate(this, this.effectTime, delegate (float p) {
                ArrayUtils.ForEach<BikePartModel>(models, delegate (BikePartModel m) {
                    this.UpdateModel(bikeTransform, m, p);
                });
            });
        }

        private void UpdateModel(Transform bikeTransform, BikePartModel model, float progress)
        {
            // The rest point is recomputed on each update from the child at model.path, so the
            // motion follows the bike if it moves. The direction runs from the bike origin through
            // that point. At progress 0.5 with distance 4, a part sits 2 units out at half scale.
            Transform child = bikeTransform.Find(model.path);
            Vector3 position = child.TransformPoint(model.position);
            Vector3 bikeOrigin = bikeTransform.position;
            Vector3 normalized = (position - bikeOrigin).normalized;
            Vector3 to = position + (normalized * this.distance);
            if (this.inverse)
            {
                progress = 1f - progress;
            }
            model.modelTransform.position = Vector3.Lerp(position, to, progress);
            model.modelTransform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, progress);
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
