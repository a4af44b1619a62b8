/*
 * Turns the file list of a version record into download requests for the download manager and,
 * once that manager calls LoadedEvent, stores the new version number before passing completion on
 * to the caller. Load must run first because it sets the _version and _loadOverEvent state that
 * LoadedEvent reads. GetLocalVersion reads the stored version back as a four-byte integer.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

using BrateLix.Resources;

using DownLoad = Welrinex.GameBase.SDK.DownLoadManager;
using DownLoadEvent = Welrinex.GameBase.SDK.DownLoadEvent;
using DownLoadAllEvent = Welrinex.GameBase.SDK.DownLoadAllEvent;
using DownLoadVO = Welrinex.GameBase.SDK.DownLoadVO;
using BralaVio.FightCorpse.VO.Version;
using BralaVio.FightCorpse.Scene.NewStep;

namespace BrateLix.Core
{
    public class ResourceDynamicLoad
    {
        private static readonly ResourceDynamicLoad _instance = new ResourceDynamicLoad();
        public static ResourceDynamicLoad Instance { get { return _instance; } }
        private const string _verFileName = "version_file.txt";
        private DownLoadAllEvent _loadOverEvent;
        private int _version = 0;
        /// <summary>
        /// Each file entry is copied to a new DownLoadVO that carries only name and path, and
        /// LoadedEvent is handed on in place of loadOverEvent so the version write happens before
        /// the caller hears of completion.
        /// </summary>
        public void Load(VersionVO vo, DownLoadEvent LoadingEvent, DownLoadAllEvent loadOverEvent, Welrinex.GameBase.SDK.LoadTimeOutEvent timeOutEvent)
        {
            _version = vo.id;
            _loadOverEvent = loadOverEvent;
            var listVO = new List<DownLoadVO>();
            DownLoadVO downJFo = null;
            foreach (var fVO in vo.fileList)
            {
                downJFo = new DownLoadVO();
                downJFo.name = fVO.name;
                downJFo.path = fVO.path;
                listVO.Add(downJFo);
            }
            DownLoad.Instance.LoadResource(listVO, LoadingEvent, LoadedEvent, timeOutEvent);
        }

        /// <summary>
        /// Returns ver when it is above zero and 0 otherwise, e.g. 5 gives 5 and -3 gives 0.
        /// </summary>
        public int GetVersion(int ver)
        {
            int v = 0;
            if (v < ver)
                v = ver;
            return v;
        }

        /// <summary>
        /// 本地资源版本：上次更新后写入的版本号，未更新过为0
        /// </summary>
        public int GetLocalVersion()
        {
            string file = System.IO.Path.Combine(Application.persistentDataPath, _verFileName);
            if (!System.IO.File.Exists(file))
                return 0;
            // Decodes the bytes with BitConverter in the same byte order as the GetBytes call in
            // LoadedEvent; a file shorter than four bytes makes ToInt32 throw.
            return BitConverter.ToInt32(System.IO.File.ReadAllBytes(file), 0);
        }

        void LoadedEvent()
        {
            // A version id of 0 is never written, which keeps it equal to the not-yet-updated
            // value that GetLocalVersion returns.
            if (_version != 0)
                DownLoad.Instance.SaveResource(BitConverter.GetBytes(_version), _verFileName);
            if (_loadOverEvent != null)
                _loadOverEvent();
        }
    }
}
