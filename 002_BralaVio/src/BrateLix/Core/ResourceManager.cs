/*
 * Resolves a resource path to a download record and then to a loaded object through the SDK's
 * resource load manager, preferring a downloaded asset bundle over a built-in resource whenever
 * the bundle file exists.
 */
using UnityEngine;

using BrateLix.HUD;
using DownLoad = Welrinex.GameBase.SDK.DownLoadManager;
using DownLoadEvent = Welrinex.GameBase.SDK.DownLoadEvent;
using DownLoadAllEvent = Welrinex.GameBase.SDK.DownLoadAllEvent;
using DownLoadVO = Welrinex.GameBase.SDK.DownLoadVO;
using LoadTimeOutEvent = Welrinex.GameBase.SDK.LoadTimeOutEvent;
using ResourceLoadManager = Welrinex.GameBase.SDK.ResourceLoadManager;
using System.IO;

namespace BrateLix.Core
{
    public class ResourceManager
    {
        private static readonly ResourceManager _instance = new ResourceManager();
        public static ResourceManager Instance { get { return _instance; } }
        
        public Object GetObject(string path)
        {
            return ResourceLoadManager.Instance.GetObject(GetDownLoadVO(path));
        }
        AssetBundle GetAssetBundle(DownLoadVO vo)
        {
            return ResourceLoadManager.Instance.GetAssetBundle(vo);
        }

        /// <summary>
        /// Takes the text after the last slash as the bundle name and looks for name.assetbundle
        /// under persistentDataPath; e.g. "ui/icons/sword" yields the name "sword", and if
        /// sword.assetbundle is absent the record falls back to type "resource" with the original
        /// path "ui/icons/sword".
        /// </summary>
        public DownLoadVO GetDownLoadVO(string path)
        {
            var vo = new DownLoadVO();
            string[] seats = path.Split('/');
            var name = string.Empty;
            if (seats.Length > 0)
                name = seats[seats.Length - 1];
            else
                name = path;

            vo.name = name;
            vo.type = "assetbundle";
            vo.path = Path.Combine(Application.persistentDataPath,name + ".assetbundle");
            if (!File.Exists(vo.path))
            {
                vo.path = path;
                vo.type = "resource";
            }
            return vo;
        }
    }
}
