/*
 * On Start, initializes the required OneAudienceUnity component on the same object with the
 * inspector key.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	[RequireComponent(typeof(OneAudienceUnity))]
	public class OneAudienceInit : MonoBehaviour
	{
		public string key;

		// Use this for initialization
		void Start ()
		{
			OneAudienceUnity ctrl = GetComponent<OneAudienceUnity>();
			ctrl.init(key);
		}
	}
}
