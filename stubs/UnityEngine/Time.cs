// Stand-in of the Unity engine: Time, advanced by PlayerLoop one fixed step a frame (timeScale honoured, nothing sleeps).
namespace UnityEngine
{
	public sealed class Time
	{
		static float scale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; } = PlayerLoop.fixedStep;
		public static float fixedDeltaTime { get { return PlayerLoop.fixedStep; } }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }

		internal static void Advance()
		{
			frameCount++;
			deltaTime = PlayerLoop.fixedStep * scale;
			time += deltaTime;
			realtimeSinceStartup += PlayerLoop.fixedStep;
		}
	}
}
