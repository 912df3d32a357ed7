namespace Vellatix
{
	public static class MessageDelegateUtils
	{
		/// <summary>
		/// Invokes each message in order; a null array does nothing.
		/// </summary>
		public static void Invoke(this MessageDelegate[] messages)
		{
			if (messages == null)
			{
				return;
			}

			foreach (var message in messages)
			{
				if (message != null)
				{
					message.Invoke();
				}
			}
		}
	}
}
