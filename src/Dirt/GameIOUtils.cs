/*
 * Each component is written as a 4-byte float in the order x, y, z (then w), so a Vector3 takes 12
 * bytes and a Quaternion 16; reads must follow the same order of values.
 */
using System.IO;
using UnityEngine;

namespace Vellatix.Dirt
{
	/// <summary>
	/// Vectors and rotations in binary streams, as their float components.
	/// </summary>
	public static class GameIOUtils
	{
		public static void Write(this BinaryWriter writer, Vector3 value)
		{
			writer.Write(value.x);
			writer.Write(value.y);
			writer.Write(value.z);
		}

		public static void Write(this BinaryWriter writer, Quaternion value)
		{
			writer.Write(value.x);
			writer.Write(value.y);
			writer.Write(value.z);
			writer.Write(value.w);
		}

		public static Vector3 ReadVector3(this BinaryReader reader)
		{
			return new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
		}

		public static Quaternion ReadQuaternion(this BinaryReader reader)
		{
			// The four floats reach the constructor as x, y, z, w, matching Write, with no
			// normalization.
			return new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
		}
	}
}
