/*
 * Sends an event with an empty payload whenever a configured static event fires. When the event
 * carries an argument, filterItems decides: an empty filter accepts every argument, otherwise only
 * listed items send.
 */
using UnityEngine;
using Vellatix.Dirt.Server;
using System;
using System.Linq;

namespace Vellatix.Dirt.Analytics
{
	public class AnalyticsStaticEventEmitter : AnalyticsEventEmitter
	{
		public StaticEventDelegate					eventDelagate;
		public DBItem[]								filterItems;


		protected override void Init()
		{
			base.Init();

			// Init runs from Awake, so the delegate is ready before OnEnable adds receivers.
			eventDelagate.Initialize();
		}
		
		void OnEnable()
		{
			// Adding and removing must use the same overload, chosen by hasArg.
			if (eventDelagate.hasArg)
			{
				eventDelagate.AddReceiver<object>(InvokeSelf);
			}
			else
			{
				eventDelagate.AddReceiver(InvokeSelf);
			}
		}

		void OnDisable()
		{
			if (eventDelagate.hasArg)
			{
				eventDelagate.RemoveReceiver<object>(InvokeSelf);
			}
			else
			{
				eventDelagate.RemoveReceiver(InvokeSelf);
			}
		}
		
		void InvokeSelf(object item)
		{
			if (filterItems.Length == 0 || filterItems.Contains(item))
			{
				Invoke(new Json.Hash());
			}
		}

		void InvokeSelf()
		{
			Invoke(new Json.Hash());
		}
	}
}
