// Stand-in of the Unity engine: Application (data folders from BRALAVIO_DATA_PATH / BRALAVIO_STREAMING_PATH, Android platform, quit flag).
using System;
using System.IO;

namespace UnityEngine
{
	public sealed partial class Application
	{
		private static string _persistentDataPath;

		public static string persistentDataPath
		{
			get
			{
				string path = FolderSetting("BRALAVIO_DATA_PATH", "persistent");
				if (path != _persistentDataPath)
				{
					Directory.CreateDirectory(path);
					_persistentDataPath = path;
				}
				return path;
			}
		}

		public static string streamingAssetsPath { get { return FolderSetting("BRALAVIO_STREAMING_PATH", "StreamingAssets"); } }

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; }

		// Host: true once the game asked to quit; the Player's loop ends on it.
		public static bool isQuitRequested { get; private set; }

		public static void Quit() { isQuitRequested = true; }

		private static string FolderSetting(string variable, string defaultFolder)
		{
			string path = Environment.GetEnvironmentVariable(variable);
			return Path.GetFullPath(string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, defaultFolder) : path);
		}
	}
}
