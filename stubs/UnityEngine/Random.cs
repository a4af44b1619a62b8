// Stand-in of the Unity engine: Random, deterministic from a seed (System.Random).
namespace UnityEngine {
	public static class Random {
		private static int _seed;
		private static System.Random _rnd = new System.Random(0);

		public static int seed {
			get { return _seed; }
			set { _seed = value; _rnd = new System.Random(value); }
		}

		public static int Range(int min, int max) {
			return max > min ? _rnd.Next(min, max) : min;
		}

		public static float Range(float min, float max) {
			return min + (float)_rnd.NextDouble() * (max - min);
		}
	}
}
