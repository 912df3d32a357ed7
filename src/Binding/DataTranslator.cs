namespace Vellatix.Binding
{
	/// <summary>
	/// A receiver that is itself a source: when its sources change it runs PrepareData and, if that
	/// reports a change, tells its own receivers.
	/// </summary>
	public abstract class DataTranslator : DataReceiver, IDataSource
	{
		readonly DataEventReceivers _receivers = new DataEventReceivers();

		public virtual bool sourceEnabled
		{
			get { return initialized && receiverEnabled && SourcesEnabled(); }
		}

		public DataEventReceivers receivers
		{
			get { return _receivers; }
		}

		protected abstract void PrepareData(ref bool changed);

		protected sealed override void OnUpdateReceiver()
		{
			bool changed = false;
			PrepareData(ref changed);
			if (changed)
			{
				OnDataChanged();
			}
		}

		protected void OnDataChanged()
		{
			_receivers.Update();
		}
	}
}
