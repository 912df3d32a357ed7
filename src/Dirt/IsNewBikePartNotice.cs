/*
 * Notice rule for bike parts: each item gives one notice when ProfileBike reports it as new, and
 * none otherwise.
 */
namespace Vellatix.Dirt
{
	using Vellatix.Binding;
	using System;
	using UnityEngine;

	public class IsNewBikePartNotice : ItemNotice
	{
		#region ItemNotice implementation

		public override Type GetItemType ()
		{
			return typeof (BikePartData);
		}

		public override int GetNoticesCount (object item)
		{
			// The direct cast throws for any non-null item that is not a BikePartData.
			BikePartData bikePart = (BikePartData)item;

			int count = 0;

			if(AppModules.GetInstance<ProfileBike>().IsNew(bikePart))
				count++;

			return count;
		}

		#endregion
	}
}
