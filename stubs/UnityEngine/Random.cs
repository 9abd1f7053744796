// Stand-in for UnityEngine.Random: a seeded generator, so runs repeat.
namespace UnityEngine
{
	public static class Random
	{
		static int s_Seed;
		static System.Random s_Rng = new System.Random(0);

		public static int seed { get { return s_Seed; } set { s_Seed = value; s_Rng = new System.Random(value); } }

		// max is excluded.
		public static int Range(int min, int max) { return max > min ? s_Rng.Next(min, max) : min; }

		// Between 0 and 1, both included.
		public static float value { get { return (float)(s_Rng.Next(0, (1 << 24) + 1) / (double)(1 << 24)); } }

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = value * 2f - 1f, a = value * 2f * Mathf.PI, r = Mathf.Sqrt(1f - z * z);
				return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
			}
		}
	}
}
