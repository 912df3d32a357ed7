namespace Vellatix
{
	/// <summary>
	/// A form shown by the module of its info type; state follows the module's show and hide.
	/// </summary>
	public abstract class GUIForm<TInfo> : GUIFormBase where TInfo : GUIFormInfo
	{
		public TInfo info { get; internal set; }

		public GUIModuleState state { get; internal set; }

		public bool showing
		{
			get { return state == GUIModuleState.Showing; }
		}

		public bool showed
		{
			get { return state == GUIModuleState.Ready; }
		}

		public bool hiding
		{
			get { return state == GUIModuleState.Hiding; }
		}

		public override GUIFormInfo formInfo
		{
			get { return info; }
		}

		public override void CloseWithOptions(ShowOptions options)
		{
			var module = GUIModule<TInfo>.instance;
			if (module != null)
			{
				module.Hide(info, options);
			}
		}
	}
}
