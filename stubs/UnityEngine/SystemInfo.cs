// Stand-in of the Unity engine: SystemInfo, the device's id. A data folder stands for a device: the id is made once and
// kept in it, so two programs with their own data folders are two devices.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "device_id");
				if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(file).Trim();
			}
		}
	}
}
