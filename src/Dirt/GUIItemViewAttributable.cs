/*
 * Exposes the bound IAttributable item's attribute values as an array.
 */
namespace Vellatix.Dirt
{
	public class GUIItemViewAttributable : GUIDBItemView
	{
		public AttributeValueData[] attributes
		{
			get { return this.GetItem<IAttributable>().attributes.ToArray(); }
		}
	}
}
