/*
 * Scene record listing bikes and track pieces. It builds a track string of a random start, random
 * items up to a length and a random finish, joined with '|', and measures a track by summing item
 * lengths.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Server.DBPrefab;

// ReSharper disable RedundantNameQualifier
// ReSharper disable InconsistentNaming
namespace Vellatix.Dirt
{
	/// <summary>
	/// RideSceneInfo class
	/// </summary>
	[DBTexture("Icon")]
	[DBText("Title")]
	[DBScriptableObject("Camera", typeof(ObjectRefInfo))]
	[DBScriptableObject("FX", typeof(RideFXData))]
	public class RideSceneInfo : GameSceneInfo
	{
		/// <summary>
		/// Index
		/// </summary>
		public int index;

		/// <summary>
		/// Bikes
		/// </summary>
		[NotNullField]
		[DBItemMetaField]
		public BikeInfo[] bikes;

		/// <summary>
		/// Starts
		/// </summary>
		[NotNullField]
		[DBItemMetaField]
		public TrackItemInfo[] starts;

		/// <summary>
		/// Finishes
		/// </summary>
		[NotNullField]
		[DBItemMetaField]
		public TrackItemInfo[] finishes;

		/// <summary>
		/// Items
		/// </summary>
		[NotNullField]
		[DBItemMetaField]
		public TrackItemInfo[] items;

		/// <summary>
		/// Enabled
		/// </summary>
		[DBItemMetaField]
		public bool enabled = true;

		public RideSceneInfo()
		{
		}

		[Serializable]
		public class TrackItemInfo
		{
			[NotNullField]
			[DBItemMetaField]
			public string name;

			[DBItemMetaField]
			public float length;

			[DBItemMetaField]
			public bool development;

			[DBItemMetaField]
			public int minBikePower;

			[DBItemMetaField]
			public int maxBikePower;

		}

		public IEnumerable<string> GetRandomItems(float length)
		{
			yield return starts.RandomItem().name;
			// Without any item of positive length the loop could never end, so only a start and a
			// finish are produced.
			if (items.Any(i => i.length > 0f))
			{
				var queue = items.ToRandomQueue();
				// Draws until the length is used up, refilling the shuffled queue when it empties.
				// Example with items of length 10 and 8 and a length of 25: 25 → 15 → 7 → -3,
				// giving three items.
				while (length > 0f)
				{
					if (queue.Count == 0)
					{
						queue = items.ToRandomQueue();
					}
					var item = queue.Dequeue();
					length -= item.length;
					yield return item.name;
				}
			}
			yield return finishes.RandomItem().name;
		}

		public string GenerateLevel(float length)
		{
			return string.Join("|", GetRandomItems(length).ToArray());
		}

		public int GetTrackLength(string track)
		{
			var result = 0f;
			// Names not found in items, such as starts and finishes, add nothing. Lengths 10 + 8 +
			// 10 give 28 after rounding.
			var parts = track.Split(new[]{'|'});
			for (var i = 0; i < parts.Length; i++)
			{
				var itemName = parts[i];
				var itemInfo = items.FirstOrDefault(it => it.name == itemName);
				if (itemInfo != null)
				{
					result += itemInfo.length;
				}
			}
			return Mathf.RoundToInt(result);
		}
	}
}
