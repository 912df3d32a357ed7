// Stands in for the Unity engine (UnityEngine.Scripting, UnityEngine.UI, UnityEngine.EventSystems): src/ imports these namespaces but uses none of their types; one type each lets the using lines compile.
namespace UnityEngine.Scripting
{
	public class PreserveAttribute : System.Attribute
	{
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
	}
}
