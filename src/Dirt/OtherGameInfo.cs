/*
 * A database item that holds a link string and an integer index.
 */
namespace Vellatix.Dirt {
	public class OtherGameInfo : DBItem {
		public string link;
		public int index;
	}
}
