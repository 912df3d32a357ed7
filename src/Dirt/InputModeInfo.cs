/*
 * Database item for an input mode, holding localized texts and an autoTorque flag.
 */
namespace Vellatix.Dirt
{
    [DBText("Description")]
    [DBText("Title")]
	public class InputModeInfo : DBItem
    {
        public bool autoTorque;
    }
}
