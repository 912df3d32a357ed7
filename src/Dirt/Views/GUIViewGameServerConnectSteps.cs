/*
 * Shows server connection progress as a fraction and a percent of a fixed twelve steps, refreshing
 * on each step change.
 */
namespace Vellatix.Dirt.Views
{
	public class GUIViewGameServerConnectSteps : GUIView
	{
		public int currentSteps { get { return GameServerConnectSteps.currentSteps; } }
		public int maxSteps { get { return 12; } }
		
		/// <summary>
		/// InverseLerp clamps the result to 0..1; for example, 5 steps gives about 0.417, which
		/// progressPercent floors to 41.
		/// </summary>
		public float progress { get { return UnityEngine.Mathf.InverseLerp(0, maxSteps, currentSteps); } }
		
		public int progressPercent { get { return UnityEngine.Mathf.FloorToInt(progress * 100f); } }

		private void OnEnable()
		{
			GameServerConnectSteps.changed += this.OnBehaviourUpdated;
		}
		
		private void OnDisable()
		{
			GameServerConnectSteps.changed -= this.OnBehaviourUpdated;
		}
	}
}
