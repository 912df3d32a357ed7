/*
 * A frame form; closing it asks GUIModule<GUIFrameInfo>, the frames module, to hide it.
 */
namespace Vellatix
{
	public class GUIFrame : GUIForm<GUIFrameInfo>
	{
	}
}
