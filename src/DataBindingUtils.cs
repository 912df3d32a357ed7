namespace Vellatix
{
	public static class DataBindingUtils
	{
		/// <summary>
		/// For sources that are not DataSource components: refreshes their bound receivers.
		/// </summary>
		public static void UpdateReceivers(this IDataSource source)
		{
			source.receivers.Update();
		}
	}
}
