using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Gives its renderer a material of its own (a copy of the shared one), so changing it leaves
	/// other renderers that share the material alone.
	/// </summary>
	public class MaterialInstance : MonoBehaviour
	{
		private Material _material;

		public Material material
		{
			get
			{
				if (_material == null)
				{
					_material = GetComponent<Renderer>().material;
				}
				return _material;
			}
		}

		private void OnDestroy()
		{
			if (_material != null)
			{
				Destroy(_material);
			}
		}
	}
}
