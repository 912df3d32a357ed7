using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// The app's service locator: the modules are the components on this object and its children,
	/// found by type (subclasses included). initProgress reaches 1 once every module has woken and
	/// each IAsyncInitializer module reports its initialization done.
	/// </summary>
	public class AppModules : MonoBehaviour, IAsyncInitializer
	{
		private static AppModules _instance;

		private readonly Dictionary<Type, Component> _modules = new Dictionary<Type, Component>();
		private IAsyncInitializer[] _initializers;

		public static AppModules instance
		{
			get
			{
				// Modules may ask for each other in their Awake, before this Awake runs.
				if (_instance == null)
				{
					_instance = FindObjectOfType<AppModules>();
				}
				return _instance;
			}
		}

		/// <summary>
		/// 0 until Start; then the mean progress of the IAsyncInitializer modules (1 with none).
		/// </summary>
		public float initProgress
		{
			get
			{
				if (_initializers == null)
				{
					return 0f;
				}
				if (_initializers.Length == 0)
				{
					return 1f;
				}
				float sum = 0f;
				foreach (var initializer in _initializers)
				{
					sum += Mathf.Clamp01(initializer.initProgress);
				}
				return sum / _initializers.Length;
			}
		}

		private void Awake()
		{
			MonoBehaviourUtils.CheckGlobalInstance(this, ref _instance);
		}

		/// <summary>
		/// Runs after every module's Awake, so each module is set up before it is initialized.
		/// </summary>
		private IEnumerator Start()
		{
			Initialize(false);
			while (initProgress < 1f)
			{
				yield return null;
			}
			Debug.Log("App modules ready");
		}

		public void Initialize(bool immediate)
		{
			var initializers = new List<IAsyncInitializer>();
			foreach (var component in GetComponentsInChildren<MonoBehaviour>(true))
			{
				var initializer = component as IAsyncInitializer;
				if (initializer != null && !ReferenceEquals(initializer, this))
				{
					initializers.Add(initializer);
				}
			}
			foreach (var initializer in initializers)
			{
				initializer.Initialize(immediate);
			}
			_initializers = initializers.ToArray();
		}

		/// <summary>
		/// The module of type T (or a subclass) under the app modules, or null.
		/// </summary>
		public static T GetInstance<T>() where T : Component
		{
			var modules = instance;
			return modules == null ? null : modules.Find<T>();
		}

		private T Find<T>() where T : Component
		{
			Component module;
			// A destroyed module compares equal to null and is looked up again.
			if (!_modules.TryGetValue(typeof(T), out module) || module == null)
			{
				module = GetComponentInChildren<T>(true);
				_modules[typeof(T)] = module;
			}
			return (T) module;
		}
	}
}
