/*
 * Database item listing key codes for one input key, with an anyKey flag.
 */
namespace Vellatix.Dirt {
	[DBText("Key")]
	public class KeyboardInputKeyInfo : DBItem {
		public bool anyKey;
		public UnityEngine.KeyCode[] keys;
	}
}
