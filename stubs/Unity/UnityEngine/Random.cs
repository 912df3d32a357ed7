// Stands in for the Unity engine (UnityEngine.Random): int Range excludes max, float Range includes it.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random _random = new System.Random();

		// 0 to 1, both ends included
		public static float value { get { return (float)(_random.Next(0, 16777217) / 16777216.0); } }

		public static int Range(int min, int max)
		{
			if (min == max)
				return min;
			return min < max ? _random.Next(min, max) : _random.Next(max + 1, min + 1);
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				// uniform on the sphere: random height and angle
				float z = Range(-1f, 1f), angle = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z);
				return new Vector3(r * Mathf.Cos(angle), r * Mathf.Sin(angle), z);
			}
		}
	}
}
