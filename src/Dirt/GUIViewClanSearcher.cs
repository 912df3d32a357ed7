/*
 * View over the shared ClansSearcher module. It forwards the search name, state and results, and
 * refreshes itself when the name is edited, when a search is started and when the module raises
 * searchResultChanged.
 */
namespace Vellatix.Dirt
{
	using System.Collections.Generic;

	public class GUIViewClanSearcher : GUIView
	{
		#region Properties

		public ClansSearcher module
		{
			// Fetched from AppModules on every access rather than cached.
			get	{ return AppModules.GetInstance<ClansSearcher>(); }
		}

		public string clanName
		{
			get { return this.module.clanName; }
			set
			{
				this.module.clanName = value;
				this.OnBehaviourUpdated();
			}
		}

		public bool searching
		{
			get { return this.module.searching; }
		}

		public List<ClanData> searchResult
		{
			get { return this.module.searchResult; }
		}

		public bool hasSearchResult
		{
			get { return this.module.hasSearchResult; }
		}

		public bool hasClans
		{
			get { return this.searchResult.Any(); }
		}

		#endregion
		#region Methods

		public void FindClans()
		{
			this.module.FindClans();
			this.OnBehaviourUpdated();
		}

		public void ResetSearch()
		{
			// Unlike FindClans, no refresh is made here; the view updates only if the module
			// raises searchResultChanged.
			this.module.ResetSearch();
		}

		#endregion
		#region Unity methods

		private void OnEnable()
		{
			ClansSearcher.searchResultChanged += this.OnBehaviourUpdated;
		}

		private void OnDisable()
		{
			ClansSearcher.searchResultChanged -= this.OnBehaviourUpdated;
		}

		#endregion
	}
}
