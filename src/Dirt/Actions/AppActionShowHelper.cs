/*
 * Helper action whose text is the DB text stored under textKey for its info.
 */
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionShowHelper : AppActionShowHelperBase
	{
		public override string text
		{
			get	{ return DBText.GetText(info, textKey); }
		}
	}
}
