// Stand-in for UnityEngine.Random (Unity's engine is not here).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		// Tests set the seed to make a run repeatable.
		public static void InitState(int seed) { rng = new System.Random(seed); }

		// 0 to 1, both included.
		public static float value { get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); } }

		// Both bounds included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// max excluded; min when the two are equal; from max (excluded) up to min when max is the smaller.
		public static int Range(int min, int max)
		{
			if (max > min) return (int)(min + rng.NextInt64((long)max - min));
			if (max < min) return (int)(min - rng.NextInt64((long)min - max));
			return min;
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					var p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1) return p;
				}
			}
		}
	}
}
