namespace Vellatix.Analytics
{
	/// <summary>
	/// Kinds of analytics commands; the project only names these enums in using aliases.
	/// </summary>
	public static class AnalyticsCommand
	{
		public enum ObjectType
		{
		}

		public enum CommandType
		{
		}

		public enum CommandCategory
		{
		}
	}
}
