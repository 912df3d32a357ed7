/*
 * Abstract base for parts of a bike setup that configure themselves from a dictionary of named
 * transforms. Subclasses implement Init and report names missing from that dictionary through the
 * shared error log.
 */
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Async;
using Vellatix.Json;
using Vellatix.Applet;
using Vellatix.Server;
using Vellatix.Persistence;
using Vellatix.Connectivity;
using Vellatix.Social;
using Vellatix.Analytics;
using Debug = UnityEngine.Debug;


namespace Vellatix.Dirt
{
	public abstract class BikeConstructorComponent : MonoBehaviour
	{
		public int priority;
		public bool physics;

		/// <summary>
		/// Receives the setup root and the lookup from point names to transforms.
		/// </summary>
		public abstract void Init(Transform root, Dictionary<string, Transform> points);

		protected void LogNoPointError(string pointName)
		{		
			Debug.LogErrorFormat("Bike setup doesnt have point with name \"{0}\"", pointName);
		}
	}
}
