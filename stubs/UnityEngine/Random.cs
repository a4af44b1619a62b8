// Stand-in of the Unity engine: Random, deterministic from a seed (System.Random).
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random _rnd = new System.Random(0);

		public static int Range(int min, int max)
		{
			return max > min ? _rnd.Next(min, max) : min;
		}

		public static float Range(float min, float max)
		{
			return min + (float)_rnd.NextDouble() * (max - min);
		}
	}
}
