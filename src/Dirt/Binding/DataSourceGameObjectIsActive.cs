using UnityEngine;

using Vellatix.Binding;

namespace Vellatix.Dirt.Binding
{
	/// <summary>
	/// Отслеживает обновление состояния активности компонента.
	/// </summary>
	public class DataSourceGameObjectIsActive : DataSource
	{
		/// <summary>
		/// Both enabling and disabling notify listeners that the active state changed.
		/// </summary>
		private void OnEnable ()
		{
			OnDataChanged ();
		}

		private void OnDisable ()
		{
			OnDataChanged ();
		}
	}
}
