/*
 * Builds one component instance per database item when the registered manager for an
 * item/component pair awakes, and keeps a static item-to-component map for lookups. Awake filters
 * the items with Filter and orders them with Sort. It then loads each item's prefab, instantiates
 * it, resets its transform against the manager's, calls InitComponent per instance, and calls Init
 * once at the end. GetCompoment offers the lookup as an extension method that logs an error when
 * no manager is set.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Vellatix.Dirt
{
	public abstract class DBItemsManager<TItem, TComponent> : MonoBehaviour, IDebuggable
		where TItem : DBItem
		where TComponent : Component
	{
		/// <summary>
		/// Static per closed generic type, so it is shared by all managers with the same type
		/// arguments and outlives any one of them.
		/// </summary>
		private static readonly Dictionary<TItem, TComponent> _componetsByItems = new Dictionary<TItem, TComponent>();
		private static DBItemsManager<TItem, TComponent> _manager;
		
		public DebugSettings debugSettings;
		
		private TItem[] _items;
		private TComponent[] _components;
		
		public IDictionary<TItem, TComponent> componetsByItems { get { return _componetsByItems; } }
		
		public TItem[] items { get { return _items; } }
		public TComponent[] components { get { return _components; } }
		
		public static DBItemsManager<TItem, TComponent> manager { get { return _manager; } }
		
		DebugSettings IDebuggable.debugSettings { get { return debugSettings; } }
		
		protected virtual bool useImplements { get { return false; } }
		
		#region Unity
		
		void Awake ()
		{
			if (!this.CheckGlobalInstance(ref _manager))
				return;
			
			var list = DB.GetItems<TItem>().Where(Filter).ToArray();
			Sort(list);
			
			foreach (var originalItem in list)
			{
				// With useImplements the prefab comes from the supported implementation, but the
				// map key and instance name still use the original item.
				var item = useImplements ? (DBItem)originalItem.GetSupportedImplementationOrSelf() : originalItem;
				
				var prefab = DBUtils.LoadPrefab<TComponent>(item);
				
				if (prefab == null)
				{
					this.LogError("No prefab for item: " + originalItem);
					continue;
				}
				
				var instance = (TComponent)Instantiate(prefab);
				instance.transform.ResetPRS(transform);
				instance.name = originalItem.name;
            
				InitComponent(originalItem, instance);
            	
				_componetsByItems.Add(originalItem, instance);
			}
			
			// Arrays are taken from the map after the loop, so items without a prefab are absent
			// from both.
			_items = _componetsByItems.Keys.ToArray();
			_components = _componetsByItems.Values.ToArray();
			
			Init();
		}
		
		#endregion
		
		#region Virtual

		protected virtual void Init ()
		{
		}
		
		protected virtual void InitComponent (TItem item, TComponent component)
		{
		}
		
		protected virtual bool Filter (TItem item)
		{
			return true;
		}

		protected virtual void Sort (TItem[] items)
		{
		}

		#endregion
		
		#region Public
        
		public static TComponent GetComponent (TItem item)
		{
			return _componetsByItems.GetValue(item);
		}
		
		#endregion
	}
	
	public static class DBItemsManagerUtils
	{
		#region Public
		
		public static TComponent GetCompoment<TItem, TComponent> (this TItem item)
			where TItem : DBItem
			where TComponent : Component
		{
			var manager = DBItemsManager<TItem, TComponent>.manager;
			
			if (manager == null)
			{
				Debug.LogError("No instance for " + typeof(TItem).Name + "/" + typeof(TComponent).Name);
				return null;
			}
			
			return DBItemsManager<TItem, TComponent>.GetComponent(item);
		}
		
		#endregion
	}
}
