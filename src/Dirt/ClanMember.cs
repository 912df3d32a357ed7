/*
 * Plain data holder for a clan member. Its public fields back IClanMember through explicit
 * read-only implementations, so code holding the interface can read them but not assign them.
 */
namespace Vellatix.Dirt
{
	using Vellatix.Json;

	public class ClanMember : IClanMember
	{
		#region Variables

		public string id;

		public ClanMemberRoleCode role;

		public IClanData clanData;

		public IUserData userData;

		#endregion
		#region Properties

		string IClanMember.id
		{
			get { return this.id; }
		}

		ClanMemberRoleCode IClanMember.role
		{
			get { return this.role; }
		}

		IClanData IClanMember.clanData
		{
			get { return this.clanData; }
		}

		IUserData IClanMember.userData
		{
			get { return this.userData; }
		}

		#endregion
	}
}
