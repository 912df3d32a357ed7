/*
 * Base type for items built from server JSON, plus a per-type registry of them. ReloadItems first
 * marks every known item of the type as absent. It then reloads items whose id appears in the
 * batch and creates and decodes items with new ids. Finally it drops every item not seen, so the
 * list mirrors the last batch.
 */
using System.Collections.Generic;
using Vellatix.Collections;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public abstract class ServerItem : IUnique, IServerItem, Vellatix.Json.IJsonDecoding
	{
		private string _id;
		private string _name;

		public bool exists;

		public string id { get { return _id; } }
		public virtual string name { get { return _name; } }

		public virtual void Init(IDictionary<string, object> jsonObject)
		{
			_id = jsonObject.GetString("id");
			// The id is passed as the fallback value for the name.
			jsonObject.TryGet("name", out _name, _id);
		}

		public virtual void Reload(IDictionary<string, object> jsonObject)
		{
		}

		/// <summary>
		/// A decoded item is new: it gets its id and name, then its data.
		/// </summary>
		public void Decode(IDictionary<string, object> jsonObject)
		{
			Init(jsonObject);
			Reload(jsonObject);
		}
	}

	public class ServerItems
	{
		/// <summary>
		/// One list per concrete item type, created on first request and shared by all callers for
		/// the whole program run.
		/// </summary>
		static Dictionary<System.Type, List<ServerItem>> _items = new Dictionary<System.Type, List<ServerItem>>();

		static List<ServerItem> GetItemList<T>() where T : ServerItem
		{
			List<ServerItem> itemList;

			if (!_items.TryGetValue(typeof(T), out itemList))
			{
				itemList = new List<ServerItem>();
				_items.Add(typeof(T), itemList);
			}

			return itemList;
		}

		public static SelectionCollection<T> GetItems<T>() where T : ServerItem
		{
			return GetItemList<T>().ToSelectionCollection(i => (T)i);
		}

		public static void ReloadItems<T>(IEnumerable<IDictionary<string, object>> jsonObjects) where T : ServerItem, new()
		{
			List<ServerItem> itemList = GetItemList<T>();

			foreach (ServerItem item in itemList)
				item.exists = false;

			foreach (IDictionary<string, object> jsonObject in jsonObjects)
			{
				string id = jsonObject.GetString("id");

				// A linear search by id, so a batch costs about items times entries. Duplicate ids
				// within one batch reload the same item twice.
				ServerItem item = itemList.FirstOrDefault(i => i.id == id);

				if (item != null)
				{
					item.Reload(jsonObject);
				}
				else
				{
					// A new item gets its id and name, then its data.
					item = new T();
					item.Decode(jsonObject);

					itemList.Add(item);
				}

				item.exists = true;
			}

			itemList.RemoveAll(i => !i.exists);
		}
	}
}
