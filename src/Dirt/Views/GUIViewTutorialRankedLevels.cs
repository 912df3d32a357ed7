namespace Vellatix.Dirt.Views
{
	/// <summary>
	/// Tells whether any tutorial ranked level is still uncompleted.
	/// </summary>
	public class GUIViewTutorialRankedLevels : GUIView
	{
		public bool hasUncompletedTutorialLevels
		{
			get { return DB.GetItems<TutorialRankedLevelInfo>().Any(CompletableUtils.IsUncompleted); }
		}
	}
}
