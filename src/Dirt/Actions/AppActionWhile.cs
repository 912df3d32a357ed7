/*
 * Base for actions that stay executed, checked once per frame, for as long as the wait property is
 * true.
 */
using System.Collections;
using Vellatix.Composition;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public abstract class AppActionWhile : AppActionCoroutine
	{
		protected abstract bool wait { get;}

		protected override IEnumerator C_Action()
		{
			while (wait)
				yield return 0;
		}
	}
}
