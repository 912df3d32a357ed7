/*
 * Passes values gathered from serialized property delegates as context parameters to the
 * GUIViewLocalContext on the same object. Init binds the view and initializes the delegates,
 * GetDataSources exposes what they read from, and each receiver update pushes fresh values to the
 * view.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vellatix.Binding;

namespace Vellatix.Dirt.Binding
{
	[RequireComponent(typeof(GUIViewLocalContext))]
	public class DataReceiverLocalContextParams : DataReceiver
	{
		[SerializeField]
		private PropertyDelegate[] _params;

		GUIViewLocalContext _view;

		/// <summary>
		/// Fails if the view is missing or any delegate fails to initialize; All stops at the first
		/// delegate that returns false.
		/// </summary>
		protected override bool Init()
		{
			_view = GetComponent<GUIViewLocalContext>();
			return _view != null
				&& _params.All(p => p.Initialize<object>())
				;
		}

		protected override IEnumerable<object> GetDataSources()
		{
			return _params.Select(p => p.GetTarget());
		}

		protected override void OnUpdateReceiver()
		{
			// One value per delegate is read at update time and handed over as a new array,
			// replacing the view's stored arguments.
			_view.SetContextParams(_params.SelectArray(p => p.GetValue<object>()));
		}
	}
}
