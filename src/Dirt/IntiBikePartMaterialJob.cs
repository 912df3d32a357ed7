/*
 * Async job that assigns a bike part's material to its renderer and, for styled parts, sets the
 * main texture of the part's MaterialInstance from the style's "Obj" reference. StartJob runs a
 * coroutine on the context when the part has materials and a renderer, and otherwise finishes at
 * once. done turns true when loading ends, and result is always true, so a failure shows only as a
 * logged error. ImmediateLoad performs the same steps synchronously.
 */
using Vellatix;
using Vellatix.Dirt;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Async;
using Vellatix.Loading;
using Debug = UnityEngine.Debug;


namespace Vellatix.Dirt
{
    public class IntiBikePartMaterialJob : AsyncJob<bool>
    {
        public readonly MonoBehaviour context;
        public readonly BikePartModel model;
        public readonly BikePartStyleInfo styleInfo;
        public readonly bool immediate;
        public readonly int materialIndex;
        private bool _done;

        public IntiBikePartMaterialJob(MonoBehaviour context, BikePartModel model, BikePartStyleInfo styleInfo,int materialIndex, bool immediate = false)
        {
            this.context = context;
            this.model = model;
            this.styleInfo = styleInfo;
            this.materialIndex = materialIndex;
            this.immediate = immediate;
        }

        /// <summary>
        /// Sets only the style; every other field keeps its default.
        /// </summary>
        public IntiBikePartMaterialJob(BikePartStyleInfo styleInfo)
        {
            this.styleInfo = styleInfo;
        }

        public override bool done
        {
            get { return _done; }
        }

        /// <summary>
        /// True even when the material or texture could not be found.
        /// </summary>
        public override bool result
        {
            get { return true; }
        }

        public override bool StartJob()
        {
            if (NeedLoad()) {
                context.StartCoroutine(AsyncJobUtils.C_SmartRoutine(C_AsyncLoad()));
            } else {
                _done = true;
            }
            // Returns true in both branches.
            return true;
        }

        private bool NeedLoad()
        {
            // Loading needs at least one material entry and a renderer.
            return model.materials.Length > 0 && model.hasRenderer;
        }

        private void ImmediateLoad()
        {
            model.modelRenderer.sharedMaterial = model.LoadMaterial(materialIndex);

            var instance = model.gameObject.GetComponent<MaterialInstance>(true);
            if (model.useStyle) {
                // Looks up the texture reference under the "Obj" key of the style.
                var referenceInfo = styleInfo.Load<ObjectRefInfo>("Obj");
                if (referenceInfo == null) {
                    Debug.LogErrorFormat("Style {0} doesnt have a reference with texture", styleInfo);
                } else {
                    instance.material.mainTexture = referenceInfo.GetTarget<Texture>();
                }
            }
            _done = true;
        }

        private IEnumerator C_AsyncLoad()
        {
            var materialPath = model.GetMaterialPath(materialIndex);
            // The immediate flag is passed to the loader request.
            var materialRequest = DBLoader.instance.LoadRequest<Material>(materialPath, immediate);
            yield return AsyncJobUtils.AsYieldInstruction(materialRequest, true);
            var sourceMaterial = materialRequest.result;
            // A missing material is logged, and the renderer keeps its current material.
            if (sourceMaterial == null) {
                Debug.LogErrorFormat("No material with path {0}", materialPath);
            } else {
                model.modelRenderer.sharedMaterial = materialRequest.result;
            }


            // The texture step is skipped when the material is missing, but the job still finishes
            // below.
            if (model.useStyle && sourceMaterial != null) {
                var materialInstance = model.gameObject.GetComponent<MaterialInstance>(true);
                var textureReferenceRequest = styleInfo.LoadRequest<ObjectRefInfo>("Obj", immediate);
                yield return AsyncJobUtils.AsYieldInstruction(textureReferenceRequest, true);
                var referenceInfo = textureReferenceRequest.result;
                if (referenceInfo == null) {
                    Debug.LogErrorFormat("Style {0} doesnt have a reference with texture", styleInfo);
                } else {
                    materialInstance.material.mainTexture = referenceInfo.GetTarget<Texture>();
                }
            }
            // Set only after every yield, so done stays false while either request is pending.
            _done = true;
        }
    }
}
