/*
 * View over the Clans module. It exposes the current clan and whether there is one, refreshes on
 * both the current-clan and the clan-data change events, and forwards the leave and cache-clear
 * actions.
 */
namespace Vellatix.Dirt.Views
{
	public class GUIViewClans : GUIView
	{
		#region Properties

		public Clans module
		{
			get	{ return AppModules.GetInstance<Clans>(); }
		}

		public IClanData currentClanData
		{
			get { return this.module.currentClanData; }
		}

		public bool hasClan
		{
			// Depends only on currentClanData being non-null.
			get { return this.currentClanData != null; }
		}

		#endregion
		#region Unity methods

		private void OnEnable()
		{
			Clans.currentClanChanged += this.OnBehaviourUpdated;
			Clans.currentClanDataChanged += this.OnBehaviourUpdated;
		}

		private void OnDisable()
		{
			Clans.currentClanChanged -= this.OnBehaviourUpdated;
			Clans.currentClanDataChanged -= this.OnBehaviourUpdated;
		}

		#endregion
		#region Controls

		public void LeaveClan()
		{
			this.module.LeaveClan();
		}

		public void ClearClanDataCache()
		{
			// Clears every cached clan detail, not only the current clan's.
			AppModules.GetInstance<ClanDataDetailsCache>().ClearAll();
		}

		#endregion
	}
}
