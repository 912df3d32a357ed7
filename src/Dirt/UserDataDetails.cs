/*
 * Decodes another player's detailed profile: the short fields first, then bike and rider data from
 * their JSON keys, then the cosmetics, which are read with the player's id passed in.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	/// <summary>
	/// Another player's full profile: bike, rider and cosmetics as well as the short data.
	/// </summary>
	public class UserDataDetails : UserData, IUserDataDetails
	{
		public BikeData bikeData { get; private set; }
		public RiderData riderData { get; private set; }
		public ProfileBackgroundInfo profileBackground { get; private set; }
		public ProfileAnimationInfo profileAnimation { get; private set; }
		public SmilePackInfo smilesPack { get; private set; }

		public override void Decode(IDictionary<string, object> jsonObject)
		{
			// Must run first, because it sets id, which the cosmetic lookups below use.
			base.Decode(jsonObject);
			bikeData = jsonObject.GetDecoding<BikeData>("bikeData");
			riderData = jsonObject.GetDecoding<RiderData>("riderData");
			profileBackground = jsonObject.GetBackgroundOrDefault(id);
			profileAnimation = jsonObject.GetAnimationOrDefault(id);
			smilesPack = jsonObject.GetSmilesPackOrDefault(id);
		}
	}
}
