using UnityEngine;
using Vellatix.Server.DBPrefab;

// ReSharper disable RedundantNameQualifier
// ReSharper disable InconsistentNaming
namespace Vellatix.Dirt
{
	/// <summary>
	/// RideExitTargetInfo class
	/// </summary>
	[DBPrefab(typeof(RideExitTarget))]
	public class RideExitTargetInfo : DBItem, IGameNoticeable
	{
		/// <summary>
		/// Locker
		/// </summary>
		[NotNullField]
		[PolymorphValue(typeof(ILockable))]
		public DBItem lockableInfo;

		/// <summary>
		/// Notice
		/// </summary>
		public GameNoticeInfo noticeInfo;

		/// <summary>
		/// Default
		/// </summary>
		public bool isDefault;

		public RideExitTargetInfo()
		{
		}

		/// <summary>
		/// Explicit interface member that returns the notice field.
		/// </summary>
		GameNoticeInfo IGameNoticeable.noticeInfo
		{
			get { return noticeInfo; }
		}
	}
}
