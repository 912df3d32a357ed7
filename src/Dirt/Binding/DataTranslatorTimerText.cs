/*
 * Turns a bound number of seconds into localized time text. The localization module is looked up
 * lazily on the first PrepareData rather than in Init. While enabled, the component also listens
 * to DBText.textChanged so that text changes call UpdateReceiver.
 */
namespace Vellatix.Dirt.Binding
{
	using Vellatix.Binding;
	using Vellatix.Dirt.Text;
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public class DataTranslatorTimerText : DataTranslator
	{
		#region Variables

		[SerializeField, PropertyDelegateSettings (typeof (IDataSource), typeof (float))]
		PropertyDelegate _sourceProperty;
		[SerializeField] private CustomLocalizationModuleInfo _localizationInfo;
		private CustomLocalizationTime _localization;
		private string _text;

		#endregion
		#region Property

		public string text  {get { return this._text; } }

		#endregion
		#region Methods

		protected override bool Init ()
		{
			// Checks only that module info is assigned; the module itself is fetched later by
			// CheckLocalizationModule.
			return this._sourceProperty.Initialize<float>() && this._localizationInfo != null;
		}

		private void CheckLocalizationModule()
		{
			if(this._localization == null)
			{
				// Cached once found; a null result is retried on the next call. The explicit cast
				// throws if the module is of another type.
				this._localization = (CustomLocalizationTime)AppModules.GetInstance<CustomLocalization>().GetModule(this._localizationInfo);
			}
		}

		#endregion
		#region Unity methods

		protected override void OnEnable ()
		{
			base.OnEnable ();
			DBText.textChanged += this.UpdateReceiver;
		}

		protected override void OnDisable ()
		{
			base.OnDisable ();
			// Pairs with the subscription in OnEnable so that a disabled instance is no longer
			// called.
			DBText.textChanged -= this.UpdateReceiver;
		}

		#endregion
		#region DataTranslator implementation

		protected override void PrepareData (ref bool changed)
		{
			this.CheckLocalizationModule();
			
			// Without a module the text falls back to empty.
			string newText = string.Empty;
			if(this._localization != null)
			{
				// The float is read as seconds, e.g. 90 becomes a TimeSpan of 1 minute 30 seconds
				// before formatting.
				newText = this._localization.GetTimeTitle(TimeSpan.FromSeconds(this._sourceProperty.Get<float>()));
			}

			// Assigned rather than only set to true, so an equal result overwrites a true the
			// caller passed in.
			changed = newText != this._text;
			this._text = newText;
		}

		protected override IEnumerable<object> GetDataSources ()
		{
			yield return this._sourceProperty.GetTarget();
		}

		#endregion
	}
}
