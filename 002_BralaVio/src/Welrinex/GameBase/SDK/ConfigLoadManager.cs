// Reads the game's config files ("sound.txt", "Sences.txt", ...) from the Resources folder Config/, as a stream or as text.
using System.IO;
using System.Text;
using UnityEngine;

namespace Welrinex.GameBase.SDK
{
	public class ConfigLoadManager
	{
		public static readonly ConfigLoadManager Instance = new ConfigLoadManager();
		private const string CONFIG_PATH = "Config/";

		// Null when the file is missing.
		public Stream LoadFileToStream(string filename)
		{
			byte[] bytes = LoadFileToBytes(filename);
			return bytes != null ? new MemoryStream(bytes) : null;
		}

		public string LoadFileToString(string filename)
		{
			byte[] bytes = LoadFileToBytes(filename);
			if (bytes == null)
			{
				return null;
			}
			using (StreamReader reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true))
			{
				return reader.ReadToEnd();
			}
		}

		private byte[] LoadFileToBytes(string filename)
		{
			// Resources paths have no extension: "sound.txt" is the asset Config/sound.
			TextAsset asset = Resources.Load(CONFIG_PATH + Path.GetFileNameWithoutExtension(filename)) as TextAsset;
			return asset != null ? asset.bytes : null;
		}
	}
}
