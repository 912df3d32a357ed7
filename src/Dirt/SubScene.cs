/*
 * Splits a loaded scene into sub-scenes that can be switched on and off. Each SubScene registers
 * itself in a static list, and SetActiveSubScene turns one on and all the others off; any real
 * state change raises activeChanged. SubSceneComponent subclasses under a SubScene subscribe to
 * that event while enabled and switch cameras, lights, objects, render settings or messages to
 * match. SubSceneObject registers marked objects with their components, so a component can find
 * the objects inside its own sub-scene, or those outside any sub-scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class SubScene : MonoBehaviour
    {
        [SerializeField] private bool _activeByDefault = true;
        private List<SubSceneObject> _objects = new List<SubSceneObject>();
        /// <summary>
        /// Null until the first SetActive call; until then, active falls back to _activeByDefault.
        /// </summary>
        private bool? _active;
        /// <summary>
        /// Holds every SubScene from its Awake until it is destroyed, whether it is active or not.
        /// </summary>
        private static List<SubScene> _activeScenes = new List<SubScene>();
        public bool active { get { return _active ?? _activeByDefault; } }
        public event Action activeChanged;

        public static IEnumerable<SubScene> scenes { get { return _activeScenes.AsReadOnly(); } }
        public static void SetActiveSubScene(SubScene activeScene)
        {
            // Passing null, or a scene that is not in the list, deactivates every registered
            // scene.
            foreach (var scene in _activeScenes)
            {
                scene.SetActive(scene == activeScene);
            }
        }

        private void Awake()
        {
            _activeScenes.Add(this);
        }

        private void Start()
        {
            // Start applies the default only when nothing has called SetActive yet, so an earlier
            // explicit state is not overridden.
            if (_active == null)
            {
                SetActive(_activeByDefault);
            }
        }

        private void OnDestroy()
        {
            _activeScenes.Remove(this);
        }

        public void Activate()
        {
            SetActive(true);
        }

        public void Deactivate()
        {
            SetActive(false);
        }

        public void SetActive(bool active)
        {
            // The first call always applies, even when it matches the default, so listeners
            // receive an initial state. Later calls notify only on a real change.
            if (_active == null || _active.Value != active)
            {
                _active = active;
                RefreshComponents();
            }
        }

        public void RefreshComponents()
        {
            activeChanged.SafeInvoke();
        }
    }

    public abstract class SubSceneComponent : MonoBehaviour
    {
        /// <summary>
        /// Nearest SubScene on this object or its parents. If it is null, the component never
        /// subscribes and never reacts.
        /// </summary>
        private SubScene _scene;
        public SubScene scene { get { return _scene; } }
        protected abstract void SetActive(bool active);
        private void Awake()
        {
            // Resolved before Init, so Init overrides can already use scene.
            _scene = GetComponentInParent<SubScene>();
            Init();
        }

        public virtual void Init() { }
        /// <summary>
        /// The component listens only while enabled. A change made while it is disabled is not
        /// replayed when it is re-enabled.
        /// </summary>
        private void OnEnable()
        {
            if (_scene != null)
            {
                _scene.activeChanged += OnActiveChanged;
            }
        }

        private void OnDisable()
        {
            if (_scene != null)
            {
                _scene.activeChanged -= OnActiveChanged;
            }
        }

        private void OnActiveChanged()
        {
            SetActive(_scene.active);
        }

        /// <summary>
        /// Yields the components of registered objects that sit outside every SubScene.
        /// </summary>
        protected IEnumerable<T> GetGlobalObjectComponents<T>() where T : Component
        {
            foreach (var sceneObject in SubSceneObject.sceneObjectst)
            {
                if (sceneObject.GetComponentInParent<SubScene>() == null)
                {
                    foreach (var c in sceneObject.GetObjectComponents<T>())
                    {
                        yield return c;
                    }
                }
            }
        }

        /// <summary>
        /// Matches objects whose nearest SubScene is this component's. When scene is null, this
        /// also means objects outside any sub-scene.
        /// </summary>
        protected IEnumerable<T> GetObjectComponents<T>() where T : Component
        {
            foreach (var sceneObject in SubSceneObject.sceneObjectst)
            {
                if (sceneObject.GetComponentInParent<SubScene>() == scene)
                {
                    foreach (var c in sceneObject.GetObjectComponents<T>())
                    {
                        yield return c;
                    }
                }
            }
        }
    }

    public class SubSceneComponentCameras : SubSceneComponent
    {
        protected override void SetActive(bool active)
        {
            ArrayUtils.ForEach(GetObjectComponents<Camera>(),
                c => { c.enabled = active; });
        }
    }

    public class SubSceneComponentGameObjects : SubSceneComponent
    {
        public GameObject[] gameObjects;
        protected override void SetActive(bool active)
        {
            ArrayUtils.ForEach(gameObjects, go => { go.ChangeActive(active); });
        }
    }

    public class SubSceneComponentGlobalLights : SubSceneComponent
    {
        private Light[] _lights;
        public override void Init()
        {
            // Collected once in Init from lights outside every SubScene. FindObjectsOfType skips
            // inactive objects, and lights created later are not included.
            _lights = FindObjectsOfType<Light>().Where(l => l.GetComponentInParent<SubScene>() == null).ToArray();
        }

        protected override void SetActive(bool active)
        {
            ArrayUtils.ForEach(_lights, l => { l.enabled = active; });
        }
    }

    public class SubSceneComponentGlobalRenderSettings : SubSceneComponent
    {
        private SceneRenderSettings settings;
        public override void Init()
        {
            // With no current scene, settings stays null and SetActive does nothing.
            var info = Scenes.instance.currentScene;
            if (info == null)
            {
                return;
            }

            settings = info.Load<SceneRenderSettings>("RenderSettings");
            if (settings == null)
            {
                Debug.LogError("No global settings");
            }
        }

        protected override void SetActive(bool active)
        {
            // Deactivation leaves the current render settings in place; only activation applies
            // this set.
            if (active && settings != null)
            {
                settings.Init();
            }
        }
    }

    public class SubSceneComponentLights : SubSceneComponent
    {
        protected override void SetActive(bool active)
        {
            ArrayUtils.ForEach(GetObjectComponents<Light>(),
                l => { l.enabled = active; });
        }
    }

    public class SubSceneComponentMessages : SubSceneComponent
    {
        public MessageDelegate[] enableMessages;
        public MessageDelegate[] disableMessages;
        protected override void SetActive(bool active)
        {
            if (active)
            {
                MessageDelegateUtils.Invoke(enableMessages);
            }
            else
            {
                MessageDelegateUtils.Invoke(disableMessages);
            }
        }
    }

    public class SubSceneComponentRenderSettings : SubSceneComponent
    {
        public SceneRenderSettings settings;
        protected override void SetActive(bool active)
        {
            if (active && settings != null)
            {
                settings.Init();
            }
        }
    }

    public class SubSceneComponentRideCameras : SubSceneComponent
    {
        private RideCameraModule _module;
        public override void Init()
        {
            _module = Ride.GetModule<RideCameraModule>();
        }

        protected override void SetActive(bool active)
        {
            // The warning repeats on every state change while the module is missing.
            if (_module == null)
            {
                Debug.LogWarning("No ride camera module");
                return;
            }
            _module.SetCamerasEnabled(active);
        }
    }

    public class SubSceneComponentGlobalCameras : SubSceneComponent
    {
        private Camera _camera;
        public override void Init()
        {
            // Camera.main is read once, so this component keeps controlling that camera even if
            // another camera later becomes main.
            _camera = Camera.main;
        }
        protected override void SetActive(bool active)
        {
            if (_camera != null)
            {
                _camera.enabled = active;
            }
        }
    }

    [DBPrefab(typeof(SubScene))]
    public class SubSceneInfo : DBItem
    {
    }

    public class SubSceneObject : MonoBehaviour
    {
        private List<Component> _components = new List<Component>();
        /// <summary>
        /// Every SubSceneObject from its Awake until destroyed; as a set, it has no defined order.
        /// </summary>
        private static HashSet<SubSceneObject> _sceneObjectst = new HashSet<SubSceneObject>();
        public static ICollection<SubSceneObject> sceneObjectst { get { return _sceneObjectst; } }
        private void Awake()
        {
            _sceneObjectst.Add(this);
            // The component list is captured once here, so components added later are never
            // returned.
            GetComponents(_components);
        }

        private void OnDestroy()
        {
            _sceneObjectst.Remove(this);
        }

        public T GetObjectComponent<T>() where T : Component
        {
            // Returns null when the object has no component of type T.
            return GetObjectComponents<T>().FirstOrDefault();
        }

        public IEnumerable<T> GetObjectComponents<T>() where T : Component
        {
            return ArrayUtils.SelectOfType<T>(_components);
        }
    }
}
