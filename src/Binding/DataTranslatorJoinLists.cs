/*
 * Flattens several bound properties into one list. A property whose value is an IList has each of
 * its items added, and a non-null single value is added as one item. Init succeeds only if every
 * property initializes, and GetDataSources returns each property's target.
 */
namespace Vellatix.Binding
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	public class DataTranslatorJoinLists : DataTranslator
	{
		#region Variables

		[PropertyDelegateSettings(typeof(IDataSource), typeof(object))]
		public PropertyDelegate[] properties;

		private List<object> _list = new List<object>();

		#endregion
		#region Properties

		public IList list {get { return this._list; } }

		#endregion
		#region DataTranslator implementation

		protected override bool Init ()
		{
			return this.properties.All(p => p.Initialize<object>());
		}

		protected override void PrepareData (ref bool changed)
		{
			// The list is rebuilt from scratch on every call, so items from an earlier pass never
			// linger.
			this._list.Clear();

			foreach (PropertyDelegate property in this.properties)
			{
				object target = property.Get<object>();
				IList targetAsList = target as IList;
				if(targetAsList != null)
				{
					foreach (object item in targetAsList)
					{
						this._list.Add(item);
					}
				}
				else if(target != null)
				{
					this._list.Add(target);
				}
			}

			// Always flagged as changed, since the new list is never compared with the old one.
			// Example: A holds [1,2], B holds 3 and C is null, so the list becomes [1,2,3].
			changed = true;
		}

		protected override IEnumerable<object> GetDataSources ()
		{
			return this.properties.Select(p => p.GetTarget());
		}

		#endregion
	}
}
