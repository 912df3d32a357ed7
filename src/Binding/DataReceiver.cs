namespace Vellatix.Binding
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Reads bound sources: Init runs once on the first enable, then the receiver subscribes to the
	/// sources from GetDataSources while enabled and updates whenever one of them changes. It
	/// updates only while every source is enabled, unless canUpdateDisabled.
	/// </summary>
	public abstract class DataReceiver : MonoBehaviour, IDataReceiver
	{
		readonly List<IDataSource> _sources = new List<IDataSource>();
		bool _initCalled;

		public bool initialized { get; private set; }

		public virtual int priority
		{
			get { return 0; }
		}

		public virtual bool receiverEnabled
		{
			get { return enabled && gameObject.activeInHierarchy; }
		}

		public virtual bool canUpdateDisabled
		{
			get { return false; }
		}

		protected virtual bool Init()
		{
			return true;
		}

		protected abstract void OnUpdateReceiver();

		protected virtual IEnumerable<object> GetDataSources()
		{
			yield break;
		}

		protected virtual void OnEnable()
		{
			CheckInit();
			Subscribe();
			UpdateReceiver();
		}

		protected virtual void OnDisable()
		{
			Unsubscribe();
		}

		protected bool CheckInit()
		{
			if (!_initCalled)
			{
				_initCalled = true;
				initialized = Init();
				if (!initialized)
				{
					Debug.LogWarning("Data receiver is not initialized: " + GetType().Name, this);
				}
			}
			return initialized;
		}

		public void UpdateReceiver()
		{
			if (!CheckInit())
			{
				return;
			}

			if (!canUpdateDisabled && !SourcesEnabled())
			{
				return;
			}

			OnUpdateReceiver();
		}

		/// <summary>
		/// Sources that are not data sources (plain components, a static target) count as enabled.
		/// </summary>
		protected bool SourcesEnabled()
		{
			foreach (var source in GetDataSources())
			{
				var dataSource = source as IDataSource;
				if (dataSource != null && !dataSource.sourceEnabled)
				{
					return false;
				}
			}
			return true;
		}

		void Subscribe()
		{
			Unsubscribe();
			if (!initialized)
			{
				return;
			}

			foreach (var source in GetDataSources())
			{
				var dataSource = source as IDataSource;
				if (dataSource != null && !ReferenceEquals(dataSource, this) && !_sources.Contains(dataSource))
				{
					dataSource.receivers.Add(this);
					_sources.Add(dataSource);
				}
			}
		}

		void Unsubscribe()
		{
			foreach (var source in _sources)
			{
				source.receivers.Remove(this);
			}
			_sources.Clear();
		}
	}
}
