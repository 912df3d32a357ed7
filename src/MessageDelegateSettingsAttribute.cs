using System;

namespace Vellatix
{
	public enum MessageDelegateMode
	{
		Default = 0,
		/// <summary>
		/// The sender is fixed by the owner, not picked per message.
		/// </summary>
		FixedSender,
	}

	[Flags]
	public enum MessageDelegateMask
	{
		None = 0,
		All = ~0,
	}

	[Flags]
	public enum MessageDelegateFlag
	{
		None = 0,
		NoConditions = 1 << 0,
	}

	/// <summary>
	/// How the MessageDelegate fields it marks may be set up.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class MessageDelegateSettingsAttribute : Attribute
	{
		public readonly MessageDelegateMode mode;
		public readonly MessageDelegateMask mask = MessageDelegateMask.All;
		public readonly MessageDelegateFlag flags;

		public MessageDelegateSettingsAttribute()
		{
		}

		public MessageDelegateSettingsAttribute(MessageDelegateMode mode)
		{
			this.mode = mode;
		}

		public MessageDelegateSettingsAttribute(MessageDelegateMask mask)
		{
			this.mask = mask;
		}

		public MessageDelegateSettingsAttribute(MessageDelegateFlag flags)
		{
			this.flags = flags;
		}
	}
}
