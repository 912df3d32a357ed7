/*
 * Feeds two int data sources, current and target, into the GUIDiscreteProgressBar on the same
 * object, passing both to UpdateProgress whenever the receiver updates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Vellatix.Binding;

namespace Vellatix.Dirt.Binding
{
	[RequireComponent (typeof(GUIDiscreteProgressBar))]
	[AddComponentMenu ("Data binding receivers/GUIProgressBar")]
	public class DataReceiverGUIProgressBar : DataReceiver
	{
		[SerializeField]
		[PropertyDelegateSettings (typeof(IDataSource), typeof(int))]
		private PropertyDelegate _currentValueProperty;
		[SerializeField]
		[PropertyDelegateSettings (typeof(IDataSource), typeof(int))]
		private PropertyDelegate _targetValueProperty;

		private GUIDiscreteProgressBar _progressBar;

		protected override bool Init ()
		{
			_progressBar = GetComponent<GUIDiscreteProgressBar> ();

			// The && chain stops at the first false, so if the current-value delegate fails, the
			// target delegate is never initialized and Init reports failure.
			return _currentValueProperty.Initialize<int> () &&
				_targetValueProperty.Initialize<int> () &&
				_progressBar != null;
		}

		protected override void OnUpdateReceiver ()
		{
			_progressBar.UpdateProgress (_currentValueProperty.Get<int> (), _targetValueProperty.Get<int> ());
		}

		/// <summary>
		/// Both delegates' targets are listed as this receiver's data sources.
		/// </summary>
		protected override IEnumerable<object> GetDataSources ()
		{
			yield return _currentValueProperty.GetTarget ();
			yield return _targetValueProperty.GetTarget ();
		}
	}
}
