/*
 * A hangar point that also holds a reference to a database item.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class HangarItemPoint : HangarPoint
	{
		public DBItem item;
	}
}
