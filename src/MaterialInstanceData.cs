using System;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// A copy of a material owned by code; the default value holds none.
	/// </summary>
	public struct MaterialInstanceData
	{
		public readonly Material material;

		public MaterialInstanceData(Material source)
		{
			material = source == null ? null : UnityEngine.Object.Instantiate(source);
		}

		/// <summary>
		/// Calls the action with the copy when there is one.
		/// </summary>
		public void SafeCall(Action<Material> action)
		{
			if (material != null)
			{
				action(material);
			}
		}
	}
}
