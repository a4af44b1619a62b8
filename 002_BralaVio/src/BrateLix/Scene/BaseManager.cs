/*
 * Base class for scene managers, with a two-step lifecycle. Initialize waits for the game-start
 * event. On start, the manager unsubscribes from that event and begins receiving server data.
 * Subclasses also get helpers that send commands and show alerts and the loading indicator through
 * the current scene.
 */
using System;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;

namespace BrateLix.Scene
{
	public class BaseManager
	{
		public BaseManager()
		{
		}
		
		// 管理器的生命周期开始，不能放到DATA里实现，有的管理器不需要SCENE的DATA支持
		public virtual void Initialize()
		{
			MainManager.Instance.OnGameStartDelegateEvent += OnStartGame;
		}
		
		// 游戏启动也即初始化数据完毕，进入游戏体验
		public virtual void OnStartGame()
		{
			MainManager.Instance.OnGameStartDelegateEvent -= OnStartGame;
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
		}

		// 服务端发来的数据接收
		public virtual void OnReceiveServerData(int cmd, BaseCommand data)
		{
		}

		// 有关联窗口被打开的时候最先触发
		public virtual void GetDataForWindow() 
		{
			ShowLoading(true);
		}

		/// <summary>
		/// Sends the command with a null payload.
		/// </summary>
		public void SendDataToServer(UInt16 cmd)
		{
			SendDataToServer(cmd, null);
		}

		public void SendDataToServer(UInt16 cmd, BaseCommand data)
		{
			NetManager.Instance.SendData(cmd, data);
		}

		public void AlertMessageTip(String msg)
		{
			FontTipsManager.Instance.ShowTip(msg);
		}

		public void AlertMessageBox(String msg)
		{
			AlertMessageBox(AlertMessageType.OK, msg);
		}

		public void AlertMessageBox(String msg, DelegateEvent onOKEvent)
		{
			AlertMessageBox(AlertMessageType.OK, msg, onOKEvent);
		}

		public void AlertMessageBox(AlertMessageType type, String msg)
		{
			AlertMessageBox(type, msg, null);
		}

		/// <summary>
		/// The message-box overloads default to the OK type and no callback.
		/// </summary>
		public void AlertMessageBox(AlertMessageType type, String msg, DelegateEvent onOKEvent)
		{
			SceneManager.Instance.CurrentSence.AlertMessageBox(type, msg, onOKEvent);
		}

		public void ShowLoading(Boolean isShow)
		{
			ShowLoading(isShow, string.Empty);
		}

		/// <summary>
		/// Only showing is suppressed while a scene load is on screen; hide requests always pass
		/// through.
		/// </summary>
		public void ShowLoading(Boolean isShow, String msg)
		{
			// 当场景切换的时候，loading不再show
			if (isShow && SceneManager.Instance.SceneLoadingShowing()) return;

			SceneManager.Instance.CurrentSence.ShowLoading(isShow, msg);
		}
	}
}
