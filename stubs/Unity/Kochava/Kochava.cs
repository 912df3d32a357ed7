// Stands in for the Kochava SDK for Unity (Kochava.Tracker, Event, EventType): events are written
// to the console.
using UnityEngine;

namespace Kochava
{
	public enum EventType
	{
		Purchase
	}

	public class Event
	{
		public string name;
		public string currency;
		public double price;

		private readonly EventType _type;
		private string _receipt;

		public Event(EventType type)
		{
			_type = type;
		}

		public void setReceiptFromGooglePlayStore(string receiptData, string receiptSignature)
		{
			// The signature is ignored here, whereas Kochava's SDK sends it with the receipt data.
			_receipt = receiptData;
		}

		public override string ToString()
		{
			return _type + " " + name + " " + price + " " + currency + (string.IsNullOrEmpty(_receipt) ? string.Empty : " (receipt)");
		}
	}

	public static class Tracker
	{
		public static void SendEvent(string eventName)
		{
			Debug.Log("Kochava: event " + eventName);
		}

		public static void SendEvent(Event kochavaEvent)
		{
			Debug.Log("Kochava: event " + kochavaEvent);
		}
	}
}
