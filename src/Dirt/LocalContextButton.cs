/*
 * Button that broadcasts its own GameObject through a static click event, letting listeners decide
 * by hierarchy whether the click concerns them.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class LocalContextButton : MonoBehaviour
	{
		public static event Action<GameObject> onButtonClick;

		#region Lua API
		public void Send()
		{
			CommonUtils.SafeInvoke(onButtonClick, gameObject);
		}
		#endregion
	}
}
