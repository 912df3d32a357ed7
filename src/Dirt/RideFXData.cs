/*
 * Asset of dirt settings: front and rear wheel effect prefabs and a dirt rate per speed for each
 * surface-material group, plus unit dirt material and colour.
 */
using System;

namespace Vellatix.Dirt
{
	using UnityEngine;

	public class RideFXData : ScriptableObject
	{
		[Serializable]
		public class MaterialData
		{
			public Material[]	materials;
			public GameObject	frontWheelDirt;
			public GameObject	rearWheelDirt;
			public float		unitDirtValuePerSpeed;
		}

		public MaterialData[]	wheelsDirtData;
		public Material			unitDirtMaterial;
		public Color			unitDirtColor = Color.grey;
	}
}
