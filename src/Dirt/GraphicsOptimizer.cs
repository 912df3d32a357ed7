/*
 * Merges the meshes in a GameObject hierarchy by shared material. A renderer is merged only if its
 * own object and every ancestor below the root carry nothing but "simple" component types, meaning
 * the built-in list plus any types the caller passes. OptimizeGameObject builds a new hierarchy
 * with one merged mesh per material, a clone of each "complicated" subtree root and a stripped
 * clone of each simple collider. CreateOptimizedMeshes returns only the merged meshes, and the two
 * Get methods return the collider and complicated-object sets without building anything. The two
 * building methods briefly move the source root to the origin so that each localToWorldMatrix
 * gives root-relative vertices, then put it back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
    public static class GraphicsOptimizer
    {
        /// <summary>
        /// Result item of CreateOptimizedMeshes; that method fills mesh and material and leaves
        /// scaleInLightmap at its default.
        /// </summary>
        public class OptimizedMesh
        {
            public Mesh mesh;
            public Material material;
            public float scaleInLightmap;
        }


        /// <summary>
        /// simpleTypes may be null and only extends simpleComponents. The source root's scale is
        /// not reset here, unlike in CreateOptimizedMeshes, so the merged vertices include the
        /// root's local scale.
        /// </summary>
        public static GameObject OptimizeGameObject(GameObject source, Type[] simpleTypes)
        {
            var sourceRoot = source.transform;

            // Copies the shared static array so that adding caller types never changes
            // simpleComponents.
            var currentSimpleTypes = new List<Type>(simpleComponents);
            if (simpleTypes != null)
            {
                currentSimpleTypes.AddRange(simpleTypes);
            }

            var sp = sourceRoot.position;
            var sr = sourceRoot.rotation;

            // With the root at the origin and unrotated, each renderer's localToWorldMatrix is
            // relative to the root, so the combined mesh lands in root space; the pose is restored
            // at the end.
            sourceRoot.position = Vector3.zero;
            sourceRoot.rotation = Quaternion.identity;

            var resultRoot = new GameObject(sourceRoot + "_Optimized").transform;

            // This search includes the source root itself. Renderers without a material are
            // dropped, and a renderer passes only if its object and all ancestors up to the root
            // are simple.
            var meshRenderers = sourceRoot.GetComponentsInChildren<Renderer>()
                .Where(r => r.sharedMaterial != null)
                .Where(r => IsObjectSimpleInHierarchyAndSelf(r, sourceRoot, currentSimpleTypes));
            // Grouping by material lets each group become one mesh drawn with a single material.
            var rendererGroupedByMaterial = meshRenderers.ToGroupDictionary(r => r.sharedMaterial);

            // Colliders follow the same simple-path rule as renderers and are copied separately
            // below, because the merged meshes carry no collision.
            var colliders = sourceRoot.GetComponentsInChildren<Collider>()
                .Where(r => IsObjectSimpleInHierarchyAndSelf(r, sourceRoot, currentSimpleTypes)).ToLinkedList();

            foreach (var kv in rendererGroupedByMaterial)
            {
                var material = kv.Key;
                var go = new GameObject("Group_" + material.name);
                go.transform.ResetPRS(resultRoot);

                var mesh = new Mesh();
                mesh.name = material.name;

                var combines = new List<CombineInstance>();
                foreach (var renderer in kv.Value)
                {
                    var meshFilter = renderer.GetComponent<MeshFilter>();
                    // Renderers with no MeshFilter or no mesh add nothing to the group; if none
                    // remain, the combined mesh stays empty.
                    if (meshFilter == null || meshFilter.sharedMesh == null) continue;

                    combines.Add(new CombineInstance
                                 {
                                     mesh = meshFilter.sharedMesh,
                                     transform = renderer.transform.localToWorldMatrix,
                                 });
                }
                // Both flags true: every source mesh is folded into one submesh, and its vertices
                // are moved by its matrix into root space.
                mesh.CombineMeshes(combines.ToArray(), true, true);
                // Normals are rebuilt from the merged triangles and replace the source normals.
                mesh.RecalculateNormals();

                var groupRenderer = go.AddComponent<MeshRenderer>();
                var filter = go.AddComponent<MeshFilter>();

                filter.sharedMesh = mesh;
                groupRenderer.sharedMaterial = material;
            }

            // Batch not simple objects

            {
                // A complicated root is a transform with a non-simple component whose ancestors up
                // to the root are all simple. Its descendants fail the ancestor test, so each
                // subtree is cloned once. Example: Root > A(simple) > B(Light) > C(Light) selects
                // B but not C.
                var notSimpleObjects = sourceRoot.GetComponentsInChildren<Transform>()
                    .Where(t => t != sourceRoot && IsComplecatedObjectRoot(t, sourceRoot, currentSimpleTypes)).ToArray();
                foreach (var obj in notSimpleObjects)
                {
                    var go = new GameObject("Complicated_" + obj.name).transform;
                    go.parent = resultRoot;

                    // The wrapper takes the original parent's pose, and the clone then gets the
                    // original's pose, so the subtree keeps its root-relative placement and moves
                    // with resultRoot later.
                    go.position = obj.parent.position;
                    go.rotation = obj.parent.rotation;

                    var notSimpleObject = obj.Clone().transform;
                    notSimpleObject.name = obj.name;
                    notSimpleObject.parent = go;

                    notSimpleObject.position = obj.position;
                    notSimpleObject.rotation = obj.rotation;
                }
            }

            // Add colliders
            {
                var clRoot = new GameObject("Colliders").transform;
                clRoot.ResetPRS(resultRoot);

                foreach (var col in colliders)
                {
                    // The cloned collider object then loses its children and every component
                    // except Transform and Collider, which leaves a bare collider beside the
                    // merged visuals.
                    var go = col.gameObject.Clone();

                    // Iterates in reverse because DestroyImmediate removes a child at once and
                    // would shift the later indices.
                    for (var i = go.transform.childCount - 1; i >= 0; i--)
                    {
                        UnityEngine.Object.DestroyImmediate(go.transform.GetChild(i).gameObject);
                    }

                    foreach (var component in go.GetComponents<Component>())
                    {
                        if (component is Transform || component is Collider) continue;
                        UnityEngine.Object.DestroyImmediate(component);
                    }

                    go.transform.parent = clRoot;
                    go.transform.position = col.transform.position;
                    go.transform.rotation = col.transform.rotation;
                    // lossyScale is applied as localScale under a unit-scale parent to copy the
                    // world scale; this is only approximate for skewed scale under rotated
                    // parents.
                    go.transform.localScale = col.transform.lossyScale;
                }
            }

            sourceRoot.position = sp;
            sourceRoot.rotation = sr;

            // The result root takes the source's original pose, so its root-space content lines up
            // with the source.
            resultRoot.position = sp;
            resultRoot.rotation = sr;

            return resultRoot.gameObject;
        }



        /// <summary>
        /// Base types always treated as simple. The field is public and mutable, so a change to it
        /// affects every later call.
        /// </summary>
        public static Type[] simpleComponents = new[]
                                         {
                                             typeof(Transform),
                                             typeof(MeshRenderer),
                                             typeof(MeshFilter),
                                             typeof(Collider),
                                         };

        /// <summary>
        /// Walks from the component's transform up through its parents and stops at sourceRoot,
        /// which is not checked, or at the top of the scene. Returns false at the first non-simple
        /// object and true if every visited one is simple.
        /// </summary>
        public static bool IsObjectSimpleInHierarchyAndSelf(Component component, Transform sourceRoot, IEnumerable<Type> simpleTypes)
        {
            for (
                    var current = component.transform;
                    current != null && current != sourceRoot;
                    current = current.parent)
            {
                if (!IsObjectSimpleInSelf(current, simpleTypes))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Starts the walk at the parent, so only ancestors are tested and the component's own
        /// object is not.
        /// </summary>
        public static bool IsObjectInSimpleHierarchy(Component component, Transform sourceRoot, IEnumerable<Type> simpleTypes)
        {
            return IsObjectSimpleInHierarchyAndSelf(component.transform.parent, sourceRoot, simpleTypes);
        }

        /// <summary>
        /// True for the topmost non-simple object on a path: the object itself fails the test, but
        /// all its ancestors below the root pass.
        /// </summary>
        public static bool IsComplecatedObjectRoot(Component component, Transform sourceRoot, IEnumerable<Type> simpleTypes)
        {
            return !IsObjectSimpleInSelf(component, simpleTypes) && IsObjectInSimpleHierarchy(component, sourceRoot, simpleTypes);
        }

        /// <summary>
        /// An object is simple when every component on it matches at least one listed type via
        /// CanConvert; an object with only a Transform is simple.
        /// </summary>
        public static bool IsObjectSimpleInSelf(Component component, IEnumerable<Type> simpleTypes)
        {
            var comps = component.GetComponents<Component>();
            return comps.All(c => simpleTypes.Any(t => c.GetType().CanConvert(t)));
        }

        /// <summary>
        /// Runs the same per-material merge as OptimizeGameObject but returns the meshes instead of
        /// GameObjects. It also resets the root's scale, so the vertices are in unscaled root
        /// space.
        /// </summary>
        public static IList<OptimizedMesh> CreateOptimizedMeshes(GameObject source, Type[] simpleTypes)
        {
            var sourceRoot = source.transform;

            var meshesToCreate = new List<OptimizedMesh>();


            var currentSimpleTypes = new List<Type>(simpleComponents);
            if (simpleTypes != null)
            {
                currentSimpleTypes.AddRange(simpleTypes);
            }

            var sp = sourceRoot.position;
            var sr = sourceRoot.rotation;
            var ss = sourceRoot.localScale;

            sourceRoot.position = Vector3.zero;
            sourceRoot.rotation = Quaternion.identity;
            sourceRoot.localScale = Vector3.one;

            // The search starts from the transforms returned by GetChildren rather than from the
            // root.
            var rendererTransforms = sourceRoot.GetChildren();
            var allRenderers = rendererTransforms.SelectMany(t => t.GetComponentsInChildren<Renderer>());
            var meshRenderers = allRenderers.Where(r => r.sharedMaterial != null).Where(r => IsObjectSimpleInHierarchyAndSelf(r, sourceRoot, currentSimpleTypes));
            var rendererGroupedByMaterial = meshRenderers.ToGroupDictionary(r => r.sharedMaterial);

            foreach (var kv in rendererGroupedByMaterial)
            {
                var material = kv.Key;
                var renderers = kv.Value;
                var mesh = new Mesh();
                mesh.name = material.name;

                var combines = new List<CombineInstance>();
                foreach (var renderer in renderers)
                {
                    var meshFilter = renderer.GetComponent<MeshFilter>();
                    if (meshFilter == null || meshFilter.sharedMesh == null) continue;

                    combines.Add(new CombineInstance
                                 {
                                     mesh = meshFilter.sharedMesh,
                                     transform = renderer.transform.localToWorldMatrix,
                                 });
                }
                mesh.CombineMeshes(combines.ToArray(), true, true);
                mesh.RecalculateNormals();


                var newMesh = new OptimizedMesh
                              {
                                  material = material,
                                  mesh = mesh,
                              };

                meshesToCreate.Add(newMesh);
            }

            sourceRoot.position = sp;
            sourceRoot.rotation = sr;
            sourceRoot.localScale = ss;

            return meshesToCreate;
        }

        /// <summary>
        /// Returns a deferred query: the filter runs when the caller enumerates it, using the type
        /// list built here. The root is not moved, because colliders are returned, not transformed.
        /// </summary>
        public static IEnumerable<Collider> GetCollidersFromSimpleObjects(GameObject source, Type[] simpleTypes)
        {
            var sourceRoot = source.transform;

            var currentSimpleTypes = new List<Type>(simpleComponents);
            if (simpleTypes != null)
            {
                currentSimpleTypes.AddRange(simpleTypes);
            }

            var rendererTransforms = sourceRoot.GetChildren();

            var colliders = rendererTransforms
                .SelectMany(t => t.GetComponentsInChildren<Collider>())
                .Where(r => IsObjectSimpleInHierarchyAndSelf(r, sourceRoot, currentSimpleTypes));
            return colliders;
        }

        /// <summary>
        /// Deferred set of complicated roots under the GetChildren transforms; nothing is cloned or
        /// created.
        /// </summary>
        public static IEnumerable<Transform> GetComplicatedObjects(GameObject source, Type[] simpleTypes)
        {
            var sourceRoot = source.transform;

            var currentSimpleTypes = new List<Type>(simpleComponents);
            if (simpleTypes != null)
            {
                currentSimpleTypes.AddRange(simpleTypes);
            }

            var rendererTransforms = sourceRoot.GetChildren();


            // Batch not simple objects
            {
                var notSimpleObjects = rendererTransforms.SelectMany(t => t.GetComponentsInChildren<Transform>())
                                                         .Where(t => IsComplecatedObjectRoot(t, sourceRoot, currentSimpleTypes));
                return notSimpleObjects;
            }
        }
    }
}
