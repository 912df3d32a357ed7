/*
 * Base for hangar points: finds the enclosing HangarMenu in Awake and then calls the Init hook, so
 * subclasses can rely on menu in Init.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class HangarPoint : MonoBehaviour
	{
		protected HangarMenu menu;
		
		public Transform cameraPoint;
		public Transform menuPoint;
		public Transform focusPoint;

		public event System.Action selected;
		
		void Awake()
		{
			menu = GetComponentInParent<HangarMenu>();

			Init();
		}

		protected virtual void Init()
		{
			
		}

		public void UseCameraPoint()
		{
			// Points without a cameraPoint leave the camera where it is.
			if( cameraPoint != null )
			{
				menu.camera.SetCameraPoint( this );
			}
		}

		public void Select()
		{
			selected.SafeInvoke();
		}
	}
}
