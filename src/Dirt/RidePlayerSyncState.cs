/*
 * Snapshot of one rider's physics state for network sync. It is filled from a Rigidbody or copied
 * from another snapshot, and serialized either to a binary stream or to a Photon hashtable, each
 * with a matching reader.
 */
using System.IO;
using Vellatix;
using Vellatix.Photon;
using UnityEngine;
using ExitGames.Client.Photon;

namespace Vellatix.Dirt
{
	public class RidePlayerSyncState  
	{
		public const int StateSize = 64;

		public int id;

		public double time;

		public Vector3 position;

		public Quaternion rotation;

		public Vector3 velocity;

		public Vector3 angularVelocity;

		public RidePlayerSyncState() 
		{

		}

		/// <summary>
		/// Fills only the physics fields; id and time keep their values and must be set by the
		/// caller.
		/// </summary>
		public void FromRigidbody(Rigidbody body) 
		{
			position = body.position;
			rotation = body.rotation;
			angularVelocity = body.angularVelocity;
			velocity = body.velocity;
		}

		/// <summary>
		/// Field order here must match Read(BinaryReader) exactly, because the stream carries no
		/// field names.
		/// </summary>
		public void Write(BinaryWriter writer) 
		{
			writer.Write(id);
			writer.Write(time);

			GameIOUtils.Write(writer, position);
			GameIOUtils.Write(writer, rotation);
			GameIOUtils.Write(writer, velocity);
			GameIOUtils.Write(writer, angularVelocity);
		}

		public void Write(Hashtable table)
		{
			// Add throws if a key already exists, so each call needs a table without these six
			// keys; time goes under "tstamp".
			table.Add("id", id);
			table.Add("tstamp", time);
			table.Add("position", position);
			table.Add("rotation", rotation);
			table.Add("velocity", velocity);
			table.Add("angularVelocity", angularVelocity);
		}

		public void Read(BinaryReader reader) 
		{
			id = reader.ReadInt32();
			time = reader.ReadDouble();

			position = GameIOUtils.ReadVector3(reader);
			rotation = GameIOUtils.ReadQuaternion(reader);
			velocity = GameIOUtils.ReadVector3(reader);
			angularVelocity = GameIOUtils.ReadVector3(reader);
		}

		public void Read(Hashtable table)
		{
			// Each cast throws if its key is missing or holds another type, so the table must
			// follow the Write(Hashtable) layout.
			id = (int)table["id"];
			time = (double)table["tstamp"];
			position = (Vector3)table["position"];
			rotation = (Quaternion)table["rotation"];
			velocity = (Vector3)table["velocity"];
			angularVelocity = (Vector3)table["angularVelocity"];
		}

		public void Copy(RidePlayerSyncState other) 
		{
			id = other.id;
			time = other.time;
			position = other.position;
			rotation = other.rotation;
			angularVelocity = other.angularVelocity;
			velocity = other.velocity;
		}
	}
}
