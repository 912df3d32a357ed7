using System;

namespace Vellatix
{
	/// <summary>
	/// A side or corner of a rect; no horizontal (vertical) flag means the centre.
	/// </summary>
	[Flags]
	public enum Pivot2D
	{
		None = 0,
		Left = 1 << 0,
		Right = 1 << 1,
		Top = 1 << 2,
		Bottom = 1 << 3,
	}
}
