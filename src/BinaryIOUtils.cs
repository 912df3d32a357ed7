using System;
using System.IO;

namespace Vellatix
{
	/// <summary>
	/// Compact binary values: floats as IEEE half precision (2 bytes).
	/// </summary>
	public static class BinaryIOUtils
	{
		public static void WriteHalf(this BinaryWriter writer, float value)
		{
			writer.Write((Half)value);
		}

		public static float ReadHalf(this BinaryReader reader)
		{
			return (float)reader.ReadHalf();
		}
	}
}
