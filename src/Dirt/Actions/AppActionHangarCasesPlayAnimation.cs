/*
 * Plays the configured Animator trigger on the first Animator under the case object currently
 * shown by the hangar cases menu, or does nothing when no cases menu is registered.
 */
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionHangarCasesPlayAnimation : AppAction
	{
		public string trigger;

		protected override void OnStartAction ()
		{
			HangarMenuCases activeCases = HangarMenuCases.instance;

			if( activeCases == null )
			{
				return;
			}

			GameObject caseObject = activeCases.GetCase( activeCases.currentCase );

			Animator selector = caseObject.GetComponentInChildren<Animator>();

			selector.SetTrigger( trigger );
		}
	}
}
