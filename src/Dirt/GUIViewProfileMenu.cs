/*
 * A GUIView subclass with no members of its own.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIViewProfileMenu : GUIView
	{
	}
}
