namespace Vellatix.Social
{
	/// <summary>
	/// The platform's leaderboards.
	/// </summary>
	public abstract class SocialScorable : SocialComponent
	{
		public virtual void ShowLeaderboards()
		{
		}
	}
}
