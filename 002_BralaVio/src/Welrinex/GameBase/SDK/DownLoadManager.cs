// Downloads files (DownLoadVO.path is the URL) one after another with WWW on the main MonoBehaviour's coroutine and saves each
// under its name in persistentDataPath, raising progress after each file, done at the end, or time-out when one fails.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Welrinex.GameBase.SDK
{
	public class DownLoadManager
	{
		public static readonly DownLoadManager Instance = new DownLoadManager();
		private const double TIME_OUT = 30;

		public void LoadResource(List<DownLoadVO> list, DownLoadEvent loadingEvent, DownLoadAllEvent loadedEvent, LoadTimeOutEvent timeOutEvent)
		{
			FrameRefreshManager.Instance.MainMonoScript.StartCoroutine(Load(list, loadingEvent, loadedEvent, timeOutEvent));
		}

		public void SaveResource(byte[] bytes, string name)
		{
			string file = Path.Combine(Application.persistentDataPath, name);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllBytes(file, bytes);
		}

		private IEnumerator Load(List<DownLoadVO> list, DownLoadEvent loadingEvent, DownLoadAllEvent loadedEvent, LoadTimeOutEvent timeOutEvent)
		{
			for (int i = 0; i < list.Count; i++)
			{
				DownLoadVO vo = list[i];
				WWW www = new WWW(vo.path);
				DateTime deadline = DateTime.Now.AddSeconds(TIME_OUT);
				while (!www.isDone && DateTime.Now < deadline)
				{
					yield return null;
				}
				if (!www.isDone || !string.IsNullOrEmpty(www.error))
				{
					www.Dispose();
					if (timeOutEvent != null)
					{
						timeOutEvent(vo);
					}
					yield break;
				}
				SaveResource(www.bytes, vo.name);
				www.Dispose();
				if (loadingEvent != null)
				{
					loadingEvent(i + 1, list.Count);
				}
			}
			if (loadedEvent != null)
			{
				loadedEvent();
			}
		}
	}
}
