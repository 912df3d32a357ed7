using UnityEngine;
using Vellatix.Server.DBPrefab;

// ReSharper disable RedundantNameQualifier
// ReSharper disable InconsistentNaming
namespace Vellatix.Dirt
{
	/// <summary>
	/// RideInfo class
	/// </summary>
	[DBPrefab(typeof(Ride))]
	public class RideInfo : DBItem
	{
		public RideInfo()
		{
		}
	}
}
