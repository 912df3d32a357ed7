/*
 * Database item describing a trick: its length, playback speed, the IK goals that stay active
 * while it plays, and the items that lock it, exposed through ILockable.
 */
using Vellatix.NGUI;
using UnityEngine;

namespace Vellatix.Dirt
{
	// DBText Title
	[DBText("Title")]
	[DBSprite]
	public class TrickInfo : DBItem, ILockable
	{
		[Header("Auto")]
		public float length;

		public float speed = 1.0f;

		[NotNullField]
		public AvatarIKGoal[] ikGoals;

		[DBItemMetaField]
		[NotNullField]
		public ItemLockData[] lockItems;

		ItemLockData[] ILockable.lockItems
		{
			get { return lockItems; }
		}
	}
}
