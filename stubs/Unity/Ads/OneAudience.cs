// Stands in for the OneAudience SDK (OneAudienceUnity): the call is written to the console.
using UnityEngine;

public class OneAudienceUnity : MonoBehaviour
{
	public void init(string key)
	{
		Debug.Log("OneAudience: init " + key);
	}
}
