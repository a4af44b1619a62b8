/*
 * Shows the player's task list in three tabs and reacts to task-completion replies from the
 * server. OnStart subscribes to server data, caches the player's level and opens a first tab. Each
 * tab click clears the list, rebuilds it from TaskManager's task dictionary filtered by type, and
 * refreshes the red-dot flags on the tabs. The challenge and achievement tabs also mark new tasks
 * as read and report them to the server in one batch. A completion reply rebuilds the current tab,
 * can show the reward window and reports a level change to the scene; OnClose removes the
 * server-data handler.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Characters;
using BrateLix.Net.Command;
using BrateLix.Net;
using BrateLix.Scene;
using BrateLix.Scene.Map;
using BrateLix.Scene.Task;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.NewStep;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class TaskWindow : BaseWindow
	{
		public UILabel labCash;
		public UILabel labGold;
		public UILabel labRongYu;
		public GameObject[] tabsArr;
		public GameObject PlayerMsg;
		public UIButton btnXianShi;
		public UIButton btnRongYu;
		public UIButton btnZhuanShi;
		public UIScrollView listView;
		public UITable listContent;
		
		private GameObject curSelTab;
		private int curTabType;
		private int curPlayerLevel;
		
		/// <summary>
		/// Tab captions are set from language keys before the base class wakes, then the tab
		/// buttons are wired through InitTab.
		/// </summary>
		public override void OnAwake ()
		{
			transform.FindChild("Anchor/List/tabs/btnTask/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_54");
			transform.FindChild("Anchor/List/tabs/btnTask/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_55");
			transform.FindChild("Anchor/List/tabs/btnChallenge/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_56");
			transform.FindChild("Anchor/List/tabs/btnChallenge/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_57");
			transform.FindChild("Anchor/List/tabs/btnChengJiu/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_58");
			transform.FindChild("Anchor/List/tabs/btnChengJiu/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_59");
			
			base.OnAwake();
			
			InitTab(tabsArr);
		}
		
		public override void OnStart ()
		{
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
			// The level is cached here so that PlayerUpLevel can later detect a rise caused by a
			// task reward.
			curPlayerLevel = RoleManager.Instance.roleBaseInfo.level;
			// During a guide step the window opens on btnRongYu and CheckNewStep runs after that
			// tab's list is built; otherwise it opens on btnXianShi.
			if(NewStepManager.Instance.IsNewStep())
			{
				OnTabClick(btnRongYu.gameObject);

				NewStepManager.Instance.CheckNewStep();
			}
			else 
			{
				OnTabClick(btnXianShi.gameObject);
			}
			base.OnStart ();
		}
		
		public override void OnTabClick (GameObject button)
		{
			// Clicking the tab that is already selected does nothing, so the list is not rebuilt;
			// OnReceiveServerData clears curSelTab to force a rebuild.
			if (curSelTab == button)
				return;
				
			listView.ResetPosition ();
			
			clearList();
			
			curSelTab = button;

			// Every tab is reset to its unselected look first, then only the clicked one is
			// switched to its selected look.
			foreach (GameObject tab in tabsArr) 
			{
				tab.transform.Find("selbg").gameObject.SetActive(false);
				tab.transform.Find("labSel").gameObject.SetActive(false);
				tab.transform.Find("labNormal").gameObject.SetActive(true);
				tab.transform.Find("Background").gameObject.SetActive(true);
			}
			
			button.transform.Find("labSel").gameObject.SetActive(true);
			button.transform.Find("selbg").gameObject.SetActive(true);
			button.transform.Find("labNormal").gameObject.SetActive(false);
			button.transform.Find("Background").gameObject.SetActive(false);

			// The list is chosen by the button's GameObject name; any other name leaves the list
			// empty.
			switch (button.name) 
			{
			case "btnTask":
				ShowDialyList ();
				break;
			case "btnChallenge":
				ShowChallengeList ();
				break;	
			case "btnChengJiu":
				ShowChengJiuList ();
				break;
			}
			
			SetNotice ();
		}
		
		/// <summary>
		/// tabsArr must hold at least three tabs, each with a NoticeItem, in the same order as the
		/// TASK_NOTICE1..3 flags they show.
		/// </summary>
		private void SetNotice ()
		{			
			NoticeManager.Instance.CheckTaskNotice ();
			
			tabsArr[0].GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.TASK_NOTICE1;
			tabsArr[1].GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.TASK_NOTICE2;
			tabsArr[2].GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.TASK_NOTICE3;
		}
		
		private void clearList ()
		{
			// The child count is read once before the loop; Unity's Destroy takes effect after the
			// current frame, so the children stay in place while the loop indexes them.
			for (int i = 0, imax = listContent.transform.childCount; i < imax; i++) 
			{
				Transform itemTf = listContent.transform.GetChild (i);
				
				Destroy (itemTf.gameObject);
			}
		}
		
		//日常任务
		private void ShowDialyList ()
		{
			curTabType = TaskType.DIALY;
						
			var taskDic = TaskManager.Instance.playerTaskDic;

			foreach(var task in taskDic.Values)
			{
				if(task.type == TaskType.DIALY) 
				{
					AddTaskItem(curTabType, task);
				}
			}
		}
		
		//日常挑战
		private void ShowChallengeList ()
		{
			curTabType = TaskType.CHALLENGE;
						
			var taskDic = TaskManager.Instance.playerTaskDic;
			
			//待阅读
			List<int> readList = new List<int> ();
			
			foreach(var task in taskDic.Values)
			{
				if(task.type == TaskType.CHALLENGE) 
				{
					// A new task is switched to read before its item is built, so the item shows
					// it as read; its id is collected for a single ReadTask call.
					if(task.state == TaskState.TASK_NEW)
					{
						readList.Add(task.id);
						task.state = TaskState.TASK_READ;
					}
					
					AddTaskItem(curTabType, task);
				}
			}
			
			//有未读的日常挑战任务发送阅读协议
			if (readList.Count > 0)
			{
				// One ReadTask call covers every newly read challenge, then the tab flags are
				// refreshed to drop the new-task mark.
				TaskManager.Instance.ReadTask (readList);
				
				SetNotice ();
			}
		}
		
		//成就任务
		private void ShowChengJiuList ()
		{
			curTabType = TaskType.ACHIEVEMENT;
						
			var taskDic = TaskManager.Instance.playerTaskDic;
			
			//待阅读
			List<int> readList = null;
			
			foreach(var task in taskDic.Values)
			{
				if(task.type == TaskType.ACHIEVEMENT) 
				{
					if (task.state == TaskState.TASK_NEW) 
					{
						// The list is only created once a new achievement is found, so nothing is
						// sent when none are new.
						if(readList == null)  readList = new List<int> ();
						
						readList.Add (task.id);
						task.state = TaskState.TASK_READ;
					}
					
					AddTaskItem(curTabType, task);
				}
			}
			
			//有未读的成就任务发送阅读协议
			if (readList != null && readList.Count > 0)
			{
				TaskManager.Instance.ReadTask (readList);
				
				SetNotice ();
			}
		}

		private void AddTaskItem (int type, TaskVO taskVO)
		{
			GameObject prefab = null;
			GameObject obj = null;
			Transform tf = null;
			
			// Each call creates one TaskItem instance; prefab and obj both refer to that same new
			// object.
			prefab = ResourcesManager.Instance.InstantiateHUDObject ("TaskItem");
			
			//生成对象并挂接到UITable下面
			obj = prefab;
			tf = obj.transform;
			
			TaskItem item = prefab.GetComponent<TaskItem> ();
			item.setData(taskVO);
			
			// UIDragScrollView lets a drag that starts on the item scroll listView.
			prefab.AddComponent<UIDragScrollView> ().scrollView = listView;
			
			// The item is placed under the UITable with its local position and scale reset;
			// repositionNow makes the table lay the items out again.
			obj.transform.parent = listContent.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			
			prefab.gameObject.AddComponent<UIEventListener>().onClick = OnShowTaskDetaiInfo;

			listContent.repositionNow = true;
		}
				
		private TaskItem selTaskItem;
		
		/// <summary>
		/// The clicked item's TaskVO is handed to a TaskDetailWindow, and closing that window
		/// refreshes the tab flags.
		/// </summary>
		private void OnShowTaskDetaiInfo (GameObject button)
		{
			selTaskItem = button.transform.GetComponent<TaskItem>();

			TaskDetailWindow win = ShowWindow ("TaskDetailWindow").GetComponent<TaskDetailWindow> ();
			win.taskVO = selTaskItem.taskVO;
			win.OnCloseEvent = OnTaskDetaiInfoClose;
		}

		private void OnTaskDetaiInfoClose ()
		{
			SetNotice ();
		}

		private void OnReceiveServerData (int cmd, BaseCommand data)
		{
			switch (cmd) 
			{
				// curSelTab is cleared before OnTabClick so its same-tab check does not stop the
				// rebuild of the tab already shown.
				case 15608://完成任务
					
					GameObject obj = curSelTab;
					
					curSelTab = null;
					OnTabClick(obj);
					
					// The reward window only opens when the reply carries at least one goods
					// entry.
					if(data.gotGoodsDic.Values.Count>0)
					{
						GetGoodsWin win = ShowWindow ("GetGoodsWin").GetComponent<GetGoodsWin> ();	
						win.SetData (data.gotGoodsDic);
					}
					PlayerUpLevel();	
					break;
			}
		}

		private void PlayerUpLevel ()
		{
			// Example: cached level 10, current level 12 gives OnPlayerLevelUp(10, 12) and a
			// cached level of 12, so the scene gets one call even when several levels are gained
			// at once.
			if(curPlayerLevel<RoleManager.Instance.roleBaseInfo.level)
			{
				SceneManager.Instance.CurrentSence.OnPlayerLevelUp(curPlayerLevel, RoleManager.Instance.roleBaseInfo.level);
				curPlayerLevel =  RoleManager.Instance.roleBaseInfo.level;
			}
		}
		
		public override void OnClose (GameObject button)
		{
			// The handler is removed before the base close so no server reply reaches this window
			// after it closes.
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
			
			base.OnClose (button);
		}
	}
}
