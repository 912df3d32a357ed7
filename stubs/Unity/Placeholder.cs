// Stands in for the Unity engine: the namespaces src/ uses.
namespace UnityEngine
{
}
