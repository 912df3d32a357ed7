namespace Vellatix.Binding
{
	using UnityEngine;

	/// <summary>
	/// A component whose members are read by bound receivers; OnDataChanged tells them to read
	/// again.
	/// </summary>
	public abstract class DataSource : MonoBehaviour, IDataSource
	{
		readonly DataEventReceivers _receivers = new DataEventReceivers();

		public virtual bool sourceEnabled
		{
			get { return enabled && gameObject.activeInHierarchy; }
		}

		public DataEventReceivers receivers
		{
			get { return _receivers; }
		}

		protected void OnDataChanged()
		{
			_receivers.Update();
		}
	}
}
