/*
 * Marks a trigger volume as a dirt surface. Wheels with a BikeWheelFX switch to this zone's
 * material on entering and reset on leaving.
 */
using UnityEngine;


namespace Vellatix.Dirt
{
	public class WheelDirtZone : MonoBehaviour
	{
		public Material targetMaterial;


		private void Start ()
		{
			// Falls back to the renderer's shared material when none is assigned in the inspector.
			if (targetMaterial == null && GetComponent<Renderer> () != null) {
				targetMaterial = GetComponent<Renderer> ().sharedMaterial;
			}
		}
		
		
		
		
		private void OnTriggerEnter (Collider coll)
		{
			// Only a BikeWheelFX on the collider's own object is found.
			BikeWheelFX wfx = coll.GetComponent<BikeWheelFX> ();
			
			if (wfx != null) {
				wfx.SetActiveDirt (targetMaterial);
			}
		}
		
		private void OnTriggerExit (Collider coll)
		{
			BikeWheelFX wfx = coll.GetComponent<BikeWheelFX> ();
			
			if (wfx != null) {
				wfx.ResetActiveDirt ();
			}
		}
		

	}
}
