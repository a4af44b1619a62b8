// Stand-in of the Unity engine: Application's scene part (engine scenes are not written: a level load gives a blank scene).
namespace UnityEngine
{
	public sealed partial class Application
	{
		public static bool isLoadingLevel { get { return PlayerLoop.levelLoad != null; } }

		// Destroys every root object that is not DontDestroyOnLoad at the start of the next frame, then is done.
		public static AsyncOperation LoadLevelAsync(string levelName) { return PlayerLoop.LoadLevelAsync(levelName); }
	}
}
