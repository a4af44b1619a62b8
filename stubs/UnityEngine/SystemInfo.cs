// Stand-in of the Unity engine: SystemInfo, the device's id (this machine's name, kept stable across runs).
using System;

namespace UnityEngine {
	public sealed class SystemInfo {
		public static string deviceUniqueIdentifier {
			get { return Environment.MachineName.ToLowerInvariant(); }
		}
	}
}
