/*
 * Marks the PlacementPanel on the same object as changed whenever a DataReceiverUIWidget below it,
 * active or not, reports an update. Receivers are collected once in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using Vellatix.NGUI.Binding;

namespace Vellatix.Dirt
{
	[RequireComponent(typeof(PlacementPanel))]
	public class PlacementWidgetsEventListner : MonoBehaviour
	{
		PlacementPanel _panel;
		List<DataReceiverUIWidget> _dataReceivers = new List<DataReceiverUIWidget>();
		
		void Awake()
		{
			_panel = GetComponent<PlacementPanel>();
			
			GetComponentsInChildren(true, _dataReceivers);
			
			foreach (var dataReceiver in _dataReceivers)
			{
				dataReceiver.receiverUpdated += OnReceiverUpdated;
			}
		}
		
		void OnDestroy()
		{
			foreach (var dataReceiver in _dataReceivers)
			{
				// Receivers already destroyed are skipped when unsubscribing.
				if (ObjectUtils.IsAlive(dataReceiver))
				{
					dataReceiver.receiverUpdated -= OnReceiverUpdated;
				}
			}
			
			_dataReceivers.Clear();
		}
		
		void OnReceiverUpdated()
		{
			_panel.MarkAsChanged();
		}
	}
}
