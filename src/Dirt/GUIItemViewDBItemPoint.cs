/*
 * Finds a key point on the shown database item by key each time the item updates, and exposes
 * whether one was found and its transform.
 */
namespace Vellatix.Dirt
{
	using UnityEngine;

	public class GUIItemViewDBItemPoint : GUIDBItemView
	{
		#region Variables

		public string key;

		private KeyPointDBItem _point;

		#endregion
		#region Properties

		/// <summary>
		/// Uses Unity's object-to-bool conversion, which is false for a null or destroyed object.
		/// </summary>
		public bool hasPoint {get { return this._point; } }
		public Transform pointTransform { get { return this._point.SafeGet(p => p.transform); } }

		#endregion
		#region GUIItemView implementation

		protected override void OnUpdateItem ()
		{
			this._point = KeyPointDBItem.Find(this.dbItem, this.key);
		}

		#endregion
	}
}
