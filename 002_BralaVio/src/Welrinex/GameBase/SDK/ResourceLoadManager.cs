// Gives the asset a DownLoadVO names: type "resource" is loaded from Resources by its path; type "assetbundle" is the
// bundle file at path (downloaded into persistentDataPath), opened once and kept, whose main asset is the object.
using System.Collections.Generic;
using UnityEngine;

namespace Welrinex.GameBase.SDK
{
	public class ResourceLoadManager
	{
		public static readonly ResourceLoadManager Instance = new ResourceLoadManager();
		private readonly Dictionary<string, AssetBundle> _bundles = new Dictionary<string, AssetBundle>();

		public Object GetObject(DownLoadVO vo)
		{
			if (vo.type == "assetbundle")
			{
				AssetBundle bundle = GetAssetBundle(vo);
				return bundle != null ? bundle.mainAsset : null;
			}
			return Resources.Load(vo.path);
		}

		public AssetBundle GetAssetBundle(DownLoadVO vo)
		{
			AssetBundle bundle;
			if (!_bundles.TryGetValue(vo.path, out bundle) || bundle == null)
			{
				bundle = AssetBundle.CreateFromFile(vo.path);
				_bundles[vo.path] = bundle;
			}
			return bundle;
		}
	}
}
