/*
 * Stores a recorded ride as a list of bike and rider poses and converts it to and from a keyed
 * dictionary for JSON. Ghost holds the header values and nested bike and rider data, and packs its
 * frames into one byte blob under the "data" key: a 32-bit frame count followed by each GhostFrame
 * in a fixed field order. GhostFrame.Write and Read must stay exact mirrors, since the blob
 * carries no field tags. Lerp builds an in-between frame from two recorded ones.
 */
using System.Collections.Generic;
using System.IO;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class Ghost : IJsonCoding
    {
        public int ghostVersion;
        public int framesPerSecond;
        public BikeData bikeData;
        public RiderData riderData;
        public float rideTime;
        public float timeScale = 1.0f;
        public GhostFrame[] frames;

        /// <summary>
        /// Missing keys fall back to defaults: -1 for ghostVersion and rideTime, 0 for
        /// framesPerSecond and 1 for timeScale, and null for bikeData and riderData. ghostVersion
        /// is stored, but frame parsing does not branch on it.
        /// </summary>
        public void Decode(IDictionary<string, object> hash)
        {
            hash.TryGet("ghostVersion", out ghostVersion, -1);
            hash.TryGet("framesPerSecond", out framesPerSecond, 0);
            hash.TryGet("rideTime", out rideTime, -1.0f);
            hash.TryGet("timeScale", out timeScale, 1.0f);
            bikeData = hash.GetDecoding("bikeData", (BikeData)null );
            riderData = hash.GetDecoding("riderData", (RiderData)null );
            byte[] data = hash.GetBytes("data", (byte[])null);
            frames = FromBytes(data);
        }

        public void Encode(IDictionary<string, object> hash)
        {
            hash.Set("ghostVersion", ghostVersion);
            hash.Set("framesPerSecond", framesPerSecond);
            hash.Set("rideTime", rideTime);
            hash.Set("timeScale", timeScale);
            hash.Set("bikeData", bikeData);
            hash.Set("riderData", riderData);
            byte[] data = ToBytes(frames);
            hash.Set("data", data);
        }

        private static GhostFrame[] FromBytes(byte[] data)
        {
            using (MemoryStream memStream = new MemoryStream(data))
            {
                using (BinaryReader reader = new BinaryReader(memStream))
                {
                    int frameCount = reader.ReadInt32();
                    // The count is rejected if negative or larger than the bytes left, so a
                    // corrupt count cannot allocate a huge array; for example, a 10-byte blob
                    // leaves 6 bytes after the count, so any count above 6 throws. A count that
                    // passes but still overruns the data throws from BinaryReader inside the loop.
                    if (frameCount < 0 || frameCount > memStream.Length - memStream.Position)
                    {
                        throw new EndOfStreamException();
                    }
                    GhostFrame[] frames = new GhostFrame[frameCount];
                    for (int i = 0; i < frameCount; ++i)
                    {
                        frames[i] = new GhostFrame();
                        frames[i].Read(reader);
                    }
                    return frames;
                }
            }
        }

        private static byte[] ToBytes( GhostFrame[] frames )
        {
            using (MemoryStream memStream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(memStream))
                {
                    // The count goes first because FromBytes reads it before any frame.
                    writer.Write(frames.Length);
                    foreach( GhostFrame frame in frames )
                    {
                        frame.Write(writer);
                    }
                    return memStream.ToArray();
                }
            }
        }
    }

    /// <summary>
    /// One sampled pose of the bike, front fork, rear fork and body, plus the bike's velocity and
    /// angular velocity.
    /// </summary>
    public class GhostFrame
    {
        public float time;
        public Vector3 bikePosition;
        public Quaternion bikeRotation;
        public Vector3 frontForkPosition;
        public Quaternion rearForkRotation;
        public Vector3 bodyPosition;
        public Quaternion bodyRotation;
        public Vector3 bikeVelocity;
        public Vector3 bikeAngularVelocity;

        public GhostFrame()
        {
        }

        /// <summary>
        /// Only a reduced form is written: the y and z parts of positions and velocity, the z part
        /// of angular velocity, and one angle per rotation, with every x part dropped.
        /// bikePosition.z is the only value written as a full 32-bit float; all the others go
        /// through WriteHalf.
        /// </summary>
        public void Write( BinaryWriter writer )
        {
            BinaryIOUtils.WriteHalf( writer, time );
            BinaryIOUtils.WriteHalf( writer, bikePosition.y );
            writer.Write( bikePosition.z );
            BinaryIOUtils.WriteHalf( writer, MathUtils.GetAngleFromRotation( bikeRotation, Vector3.up ) );
            BinaryIOUtils.WriteHalf( writer, frontForkPosition.y );
            BinaryIOUtils.WriteHalf( writer, frontForkPosition.z );
            // eulerAngles.x keeps only the turn about the x axis, so any other twist of the rear
            // fork or body is lost on a round trip.
            BinaryIOUtils.WriteHalf( writer, rearForkRotation.eulerAngles.x );
            BinaryIOUtils.WriteHalf( writer, bodyPosition.y );
            BinaryIOUtils.WriteHalf( writer, bodyPosition.z );
            BinaryIOUtils.WriteHalf( writer, bodyRotation.eulerAngles.x );
            BinaryIOUtils.WriteHalf( writer, bikeVelocity.y );
            BinaryIOUtils.WriteHalf( writer, bikeVelocity.z );
            BinaryIOUtils.WriteHalf( writer, bikeAngularVelocity.z );
        }

        /// <summary>
        /// C# evaluates arguments left to right, so in new Vector3(0, ReadHalf, ReadHalf) the first
        /// read fills y and the second fills z, matching Write. x is always restored as 0.
        /// </summary>
        public void Read( BinaryReader reader )
        {
            time = BinaryIOUtils.ReadHalf( reader );
            bikePosition = new Vector3( 0, BinaryIOUtils.ReadHalf( reader ), reader.ReadSingle() );
            bikeRotation = MathUtils.GetRotationFromAngle( BinaryIOUtils.ReadHalf( reader ) );
            frontForkPosition = new Vector3( 0, BinaryIOUtils.ReadHalf( reader ), BinaryIOUtils.ReadHalf( reader ) );
            rearForkRotation = Quaternion.AngleAxis( BinaryIOUtils.ReadHalf( reader ), Vector3.right );
            bodyPosition = new Vector3 (0, BinaryIOUtils.ReadHalf( reader ), BinaryIOUtils.ReadHalf( reader ));
            bodyRotation = Quaternion.AngleAxis( BinaryIOUtils.ReadHalf( reader ), Vector3.right );
            bikeVelocity = new Vector3( 0, BinaryIOUtils.ReadHalf( reader ), BinaryIOUtils.ReadHalf( reader ));
            bikeAngularVelocity = new Vector3( 0, 0, BinaryIOUtils.ReadHalf( reader ) );
        }

        /// <summary>
        /// Unity's Lerp and Slerp clamp t to 0..1, so t = 0.25 between times 1.0 and 1.2 gives
        /// 1.05, and t = 2 returns the later frame's values.
        /// </summary>
        public static GhostFrame Lerp(GhostFrame from, GhostFrame to, float t)
        {
            GhostFrame res = new GhostFrame();
            res.time = Mathf.Lerp ( from.time, to.time, t );
            res.bikePosition = Vector3.Lerp ( from.bikePosition, to.bikePosition, t );
            res.bikeRotation = Quaternion.Slerp ( from.bikeRotation, to.bikeRotation, t );
            res.frontForkPosition = Vector3.Lerp ( from.frontForkPosition, to.frontForkPosition, t );
            res.rearForkRotation = Quaternion.Lerp ( from.rearForkRotation, to.rearForkRotation, t );
            res.bodyPosition = Vector3.Lerp ( from.bodyPosition, to.bodyPosition, t );
            res.bodyRotation = Quaternion.Slerp ( from.bodyRotation, to.bodyRotation, t );
            res.bikeVelocity = Vector3.Lerp ( from.bikeVelocity, to.bikeVelocity, t);
            res.bikeAngularVelocity = Vector3.Lerp ( from.bikeAngularVelocity, to.bikeAngularVelocity, t );
            return res;
        }
    }
}
