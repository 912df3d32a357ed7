/*
 * Edit form for a new clan. Its setters write straight into the ClanCreater module's ClanData and
 * report each edit with MarkAsChanged. The view refreshes on ClanCreater.clanDataChanged, and
 * CreateClan hands that same ClanData to the Clans module.
 */
namespace Vellatix.Dirt
{
	public class GUIViewCreateClan : GUIView
	{
		#region Properties

		public ClanCreater creater
		{
			get { return AppModules.GetInstance<ClanCreater>(); }
		}

		public ClanData clanData
		{
			get { return this.creater.clanData; }
		}

		public string clanName
		{
			get { return this.clanData.name; }
			set
			{
				this.clanData.name = value;
				// Each setter reports its edit to the module, but the view itself redraws only
				// through the clanDataChanged subscription.
				this.creater.MarkAsChanged();
			}
		}

		public ClanLogoInfo clanLogo
		{
			get { return this.clanData.logo; }
			set
			{
				this.clanData.logo = value;
				this.creater.MarkAsChanged();
			}
		}

		public CountryInfo clanCountry
		{
			get { return this.clanData.country; }
			set
			{
				this.clanData.country = value;
				this.creater.MarkAsChanged();
			}
		}

		public bool clanDataCorrect
		{
			// All three must hold: a logo and a country are chosen and the name passes
			// nameIsCorrect.
			get { return this.clanLogo != null && this.clanCountry != null && this.nameIsCorrect; }
		}

		public bool nameIsCorrect
		{
			get
			{
				// Null or empty fails first, so Length is never read on a null name.
				if(string.IsNullOrEmpty(this.clanName)) return false;

				ClanCreater creater = AppModules.GetInstance<ClanCreater>();

				// Both bounds are inclusive, e.g. with min 3 and max 16, "Ab" fails while "Abc"
				// and a 16-character name pass.
				return this.clanName.Length >= creater.minClanNameLength &&
				       this.clanName.Length <= creater.maxClanNameLength;
			}
		}

		#endregion
		#region Unity mathods

		private void OnEnable()
		{
			ClanCreater.clanDataChanged += this.OnBehaviourUpdated;
		}

		private void OnDisable()
		{
			ClanCreater.clanDataChanged -= this.OnBehaviourUpdated;
		}

		#endregion
		#region Controls

		public void ResetClanData()
		{
			AppModules.GetInstance<ClanCreater>().ResetClanData();
		}

		public void CreateClan()
		{
			// Sends the data as it is; clanDataCorrect is not checked here.
			AppModules.GetInstance<Clans>().CreateClan(this.clanData);
		}

		#endregion
	}
}
