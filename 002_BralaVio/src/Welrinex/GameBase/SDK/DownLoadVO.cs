// One file to download or load: name (the file name in persistentDataPath), path (URL, file or Resources path), type ("resource" or "assetbundle").
namespace Welrinex.GameBase.SDK
{
	public class DownLoadVO
	{
		public string name;
		public string path;
		public string type;
	}
}
