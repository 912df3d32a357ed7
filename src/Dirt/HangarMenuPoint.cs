/*
 * A main hangar menu point tied to a GUI frame. Just before that frame shows, it moves the camera
 * to this point unless customCamera is set, then raises pointShowed. On init it looks up the menu
 * element for its frame, and it can also scroll the free camera to itself.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class HangarMenuPoint : HangarPoint
	{
		public event System.Action pointShowed;

		public GUIFrameInfo frameInfo;

		public bool customCamera;

		public GUIFrameMenuElementInfo menuElementInfo
		{
			get
			{
				return _menuElementInfo;
			}
		}

		private GUIFrameMenuElementInfo _menuElementInfo;

		protected override void Init()
		{
			if( frameInfo != null )
			{
				// Stays null when frameInfo is unset or no menu element refers to that frame.
				_menuElementInfo = DB.GetItems<GUIFrameMenuElementInfo>().FirstOrDefault( e => e.frameInfo == frameInfo );
			}
		}

		void OnEnable()
		{
			GUIModule<GUIFrameInfo>.beforeShow += OnBeforeShow; ;
		}

		void OnDisable()
		{
			GUIModule<GUIFrameInfo>.beforeShow -= OnBeforeShow;
		}

		void OnBeforeShow( GUIFrameInfo frameInfo )
		{
			if( frameInfo == this.frameInfo )
			{
				if( customCamera == false )
				{
					UseCameraPoint();
				}

				pointShowed.SafeInvoke();
			}
		}

		public void UseCameraFocus()
		{
			this.menu.camera.FocusOnPoint( this );
		}
	}
}
