/*
 * An action whose start does nothing.
 */
namespace Vellatix.Dirt
{
	public class EmptyAction : AppAction
	{
		protected override void OnStartAction()
		{
		}
	}
}
