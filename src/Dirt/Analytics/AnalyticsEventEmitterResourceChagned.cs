/*
 * On each currency change caused by one of the listed commands, sends an event with the currency,
 * the count and an item name. The base class reads the item from the command's options or data
 * under itemKey, and the subclass reads it from a property delegate instead.
 */
using UnityEngine;
using Vellatix.Dirt.Server;
using Vellatix.Json;
using System;
using System.Linq;

namespace Vellatix.Dirt.Analytics
{
	public class AnalyticsEventEmitterResourceChagned : AnalyticsEventEmitter
	{
		/// <summary>
		/// True reads the item from command.options, false from command.data.
		/// </summary>
		public bool										itemFromOptions = false;
		public GameServerCommandInfo[]					commands;

		public string									itemKey = "item";


		void OnEnable()
		{
			MiddlewareCurrencyEvent.currencyChanged += OnCurrencyChanged;
		}

		void OnDisable()
		{
			MiddlewareCurrencyEvent.currencyChanged -= OnCurrencyChanged;
		}
		
		void OnCurrencyChanged(MiddlewareCurrencyEvent.ResourceChangeData data)
		{
			if (!commands.Contains(data.commandInfo)) return;
			
			var hash = new Json.Hash();

			hash.Set("currency", data.currency);
			
			hash.Set("count", data.count);
			
			hash.Set("item", GetItem(data));
			
			Invoke(hash);
		}

		protected virtual string GetItem(MiddlewareCurrencyEvent.ResourceChangeData data)
		{
			var command = data.command;

			var dict = itemFromOptions ? command.options : command.data;

			// Falls back to an empty string when itemKey is absent.
			return dict.GetString(itemKey, string.Empty);
		}
	}

	public class AnalyticsEventEmitterResourceChagnedWithCustomItem : AnalyticsEventEmitterResourceChagned
	{
		public PropertyDelegate			customItemProperty;


		protected override string GetItem(MiddlewareCurrencyEvent.ResourceChangeData data)
		{
			string item = string.Empty;

			// Unity objects are reported by their name, and any other value by ToString.
			object property = customItemProperty.Get<object>();

			if (property is UnityEngine.Object)
			{
				item = ((UnityEngine.Object)property).name;
			}
			else
			{
				item = property.ToString();
			}

			return item;
		}
	}
}
