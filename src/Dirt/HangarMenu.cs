/*
 * Root of the hangar scene. It gathers every hangar point under it, registers itself as the static
 * instance and reorders the main menu points by their menu transform's x position. It resets bike
 * and rider customization at Start and after each login or logout event, but only while a profile
 * is logged in.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vellatix.Dirt
{
	public class HangarMenu : MonoBehaviour
	{
		public static HangarMenu instance;

		public HangarMenuCamera camera;

		public BikeCustomizationPositions _bikeCustomization;
		public RiderCustomizationPositions _riderCustomization;

		public HangarMenuPoint[] mainMenuPoints;
		
		private HangarPoint[] _points;
		
		public ReadOnlyCollection<HangarPoint> points
		{
			get
			{
				return _points.AsReadOnly();
			}
		}

		void Awake()
		{
			// Captured once; points created under the menu later are missing from points.
			_points = GetComponentsInChildren<HangarPoint>();

			this.CheckInstance( ref instance );

			// The sort key is the x of each point's menu transform passed through Negative().
			mainMenuPoints.Sort( p => (IComparable)p.menuPoint.position.x.Negative() );
		}

		void OnDestroy()
		{
			this.ClearInstance( ref instance );
		}


		void Start()
		{
			RecreateUnit();
		}

		void OnEnable()
		{
			ServerProfile.loggedIn += RecreateUnit;
			ServerProfile.loggedOut += RecreateUnit;
		}

		void OnDisable()
		{
			ServerProfile.loggedIn -= RecreateUnit;
			ServerProfile.loggedOut -= RecreateUnit;
		}

		void RecreateUnit()
		{
			// Logout events also land here, but the check then fails, so nothing is reset.
			bool loggedIn = AppModules.GetInstance<ServerProfile>().isLoggedIn;

			if( loggedIn == true )
			{
				_bikeCustomization.Reset();
				_riderCustomization.Reset();
			}
		}
	}
}
