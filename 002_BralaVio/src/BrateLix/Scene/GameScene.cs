/*
 * Holds the state of one game scene and drives its life cycle. OnSenceLoading polls the level load
 * each frame; once it finishes, OnSceneLoaded measures the scene, subscribes to frame and server
 * events and starts the BuildScene coroutine, which creates every player, monster and NPC that
 * SceneManager holds and reports percentage progress. Characters live in four id-keyed
 * dictionaries. Ordinary windows live in _winDic by name and modal windows in modelWinList, and
 * SetWinModel turns the modal order into layers. Dispose undoes the subscriptions, closes windows,
 * destroys characters and spawned objects and frees unused assets, and PayMentCheck stores a
 * success callback for OnPayCallBack to fire.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Pay;
using BrateLix;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Common;
using BrateLix.Scene.Map;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.map;
using BrateLix.Scene.VO.Player;

namespace BrateLix.Scene
{
	public class GameScene
	{
		protected CityVO _curCityVO;

		protected MapVO _curMapVO;

		protected AreaVO _curArea;

		/// <summary>
		/// Modal windows and alert boxes in the order they were opened; SetWinModel puts the last
		/// entry on top.
		/// </summary>
		public List<GameObject> modelWinList = new List<GameObject>();

		/// <summary>
		/// AddSceneEventListent and RemoveSceneEventListent hook the monster add, remove and
		/// conjure events only while this equals 1, its starting value.
		/// </summary>
		protected int senceType = 1;

		private SenceData senceData;

		/// <summary>
		/// Set once by OnSenceLoading so OnSceneLoaded runs a single time for this scene.
		/// </summary>
		public bool Loaded;

		protected int _skill_monster_num;

		/// <summary>
		/// Scene objects looked up by ObjectGuid through TryGetSenceObject and RemoveSenceObject.
		/// </summary>
		private SenceItemCache senceCache;

		/// <summary>
		/// Objects created by AddSenceItem, kept so Dispose can destroy them.
		/// </summary>
		private List<GameObject> gameObjectLists;

		/// <summary>
		/// Non-modal windows keyed by the name given to ShowWindow; showing a window of the same
		/// name again replaces the entry.
		/// </summary>
		protected Dictionary<string, GameObject> _winDic;

		/// <summary>
		/// Live characters in four id-keyed dictionaries; Dispose destroys every entry and then
		/// empties them.
		/// </summary>
		protected Dictionary<int, Character> _playerDic;

		protected Dictionary<int, Character> _monsterDic;

		protected Dictionary<int, Character> _npcDic;

		protected Dictionary<int, Character> _robotDic;

		protected Character _player;

		protected int _sceneType;

		/// <summary>
		/// Set in OnSceneLoaded from the x and z sizes of the scene bounds.
		/// </summary>
		public float SceneWidth;

		public float SceneHeight;

		/// <summary>
		/// Saved by PayMentCheck and run by OnPayCallBack on success; a later PayMentCheck
		/// overwrites it.
		/// </summary>
		private DelegateEvent OnPaySuccessEvent;

		/// <summary>
		/// Raised at the end of BuildScene, after Initialize and before NetManager.StopReciveData
		/// is cleared.
		/// </summary>
		public event DelegateEvent OnBuildSceneCompleted;

		/// <summary>
		/// Relayed every frame by Update.
		/// </summary>
		public event DelegateEvent OnUpdate;

		public int SceneType
		{
			get
			{
				return this._sceneType;
			}
		}

		public Character Player
		{
			get
			{
				return this._player;
			}
		}

		public Dictionary<int, Character> PlayerDic
		{
			get
			{
				return this._playerDic;
			}
		}

		public Dictionary<int, Character> MonsterDic
		{
			get
			{
				return this._monsterDic;
			}
		}

		public Dictionary<int, Character> NPCDic
		{
			get
			{
				return this._npcDic;
			}
		}

		public Dictionary<int, Character> RobotDic
		{
			get
			{
				return this._robotDic;
			}
		}

		public Dictionary<string, GameObject> WinDic
		{
			get
			{
				return this._winDic;
			}
			set
			{
				this._winDic = value;
			}
		}

		public CityVO CurCityVO
		{
			get
			{
				return this._curCityVO;
			}
			set
			{
				this._curCityVO = value;
			}
		}

		public MapVO CurMapVO
		{
			get
			{
				return this._curMapVO;
			}
			set
			{
				this._curMapVO = value;
			}
		}

		public AreaVO CurArea
		{
			get
			{
				return this._curArea;
			}
			set
			{
				this._curArea = value;
			}
		}

		public int SkillMonsterNum
		{
			get
			{
				return this._skill_monster_num;
			}
		}

		/// <summary>
		/// Dispose sets this to false; no code here sets it to true.
		/// </summary>
		public bool IsAlive
		{
			get;
			private set;
		}

		public bool CanNextArea
		{
			get;
			set;
		}

		/// <summary>
		/// Walks the hierarchy that GetComponentsInChildren returns under check, check included,
		/// and returns the first object whose name matches, or null when none does.
		/// </summary>
		public GameObject GetChildrenObject(Transform check, string name)
		{
			Transform[] componentsInChildren = check.GetComponentsInChildren<Transform>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				Transform transform = componentsInChildren[i];
				if (transform.name == name)
				{
					return transform.gameObject;
				}
			}
			return null;
		}

		/// <summary>
		/// Creates every collection up front, so the dictionaries are never null when subscriptions
		/// or the build step use them.
		/// </summary>
		public GameScene()
		{
			this.senceCache = new SenceItemCache();
			this.gameObjectLists = new List<GameObject>();
			this._winDic = new Dictionary<string, GameObject>();
			this._playerDic = new Dictionary<int, Character>();
			this._monsterDic = new Dictionary<int, Character>();
			this._npcDic = new Dictionary<int, Character>();
			this._robotDic = new Dictionary<int, Character>();
		}

		public virtual void Initialize()
		{
		}

		/// <summary>
		/// Delegate.Combine appends, so a second call would make each handler run twice per event;
		/// each call pairs with one RemoveSceneEventListent.
		/// </summary>
		public virtual void AddSceneEventListent()
		{
			MainManager.Instance.OnUpdateDelegateEvent += new DelegateEvent(this.Update);
			MainManager.Instance.OnFixedUpdateDelegateEvent += new DelegateEvent(this.OnFixedUpdate);
			SceneManager sceneManager = SceneManager.Instance;
			sceneManager.OnReceiveServerDataDelegate = (ReceiveNetWorkData)Delegate.Combine(sceneManager.OnReceiveServerDataDelegate, new ReceiveNetWorkData(this.OnReceiveServerData));
			if (this.senceType == 1)
			{
				SceneManager sceneManager2 = SceneManager.Instance;
				sceneManager2.OnAddMonsterDelegateEvent = (AddMonsterDelegateEvent)Delegate.Combine(sceneManager2.OnAddMonsterDelegateEvent, new AddMonsterDelegateEvent(this.OnAddMonster));
				SceneManager sceneManager3 = SceneManager.Instance;
				sceneManager3.OnRemoveMonsterDelegateEvent = (RemoveMonsterDelegateEvent)Delegate.Combine(sceneManager3.OnRemoveMonsterDelegateEvent, new RemoveMonsterDelegateEvent(this.OnRemoveMonster));
				SceneManager sceneManager4 = SceneManager.Instance;
				sceneManager4.OnPlayerConjureDelegateEvent = (OnPlayerConjureDelegateEvent)Delegate.Combine(sceneManager4.OnPlayerConjureDelegateEvent, new OnPlayerConjureDelegateEvent(this.OnPlayerConjure));
			}
		}

		/// <summary>
		/// Also removes OnSenceLoading in case the scene is disposed before loading finished;
		/// removing a handler that is not subscribed has no effect.
		/// </summary>
		public virtual void RemoveSceneEventListent()
		{
			MainManager.Instance.OnUpdateDelegateEvent -= new DelegateEvent(this.OnSenceLoading);
			MainManager.Instance.OnUpdateDelegateEvent -= new DelegateEvent(this.Update);
			MainManager.Instance.OnFixedUpdateDelegateEvent -= new DelegateEvent(this.OnFixedUpdate);
			SceneManager sceneManager = SceneManager.Instance;
			sceneManager.OnReceiveServerDataDelegate = (ReceiveNetWorkData)Delegate.Remove(sceneManager.OnReceiveServerDataDelegate, new ReceiveNetWorkData(this.OnReceiveServerData));
			if (this.senceType == 1)
			{
				SceneManager sceneManager2 = SceneManager.Instance;
				sceneManager2.OnAddMonsterDelegateEvent = (AddMonsterDelegateEvent)Delegate.Remove(sceneManager2.OnAddMonsterDelegateEvent, new AddMonsterDelegateEvent(this.OnAddMonster));
				SceneManager sceneManager3 = SceneManager.Instance;
				sceneManager3.OnRemoveMonsterDelegateEvent = (RemoveMonsterDelegateEvent)Delegate.Remove(sceneManager3.OnRemoveMonsterDelegateEvent, new RemoveMonsterDelegateEvent(this.OnRemoveMonster));
				SceneManager sceneManager4 = SceneManager.Instance;
				sceneManager4.OnPlayerConjureDelegateEvent = (OnPlayerConjureDelegateEvent)Delegate.Remove(sceneManager4.OnPlayerConjureDelegateEvent, new OnPlayerConjureDelegateEvent(this.OnPlayerConjure));
			}
		}

		public virtual void Initialized()
		{
		}

		/// <summary>
		/// Adds a component named by type string; when no active object has the name, nothing is
		/// added and null is returned.
		/// </summary>
		public GameObject AddScriptToObject(string name, string scriptName)
		{
			GameObject senceObjectByName = this.GetSenceObjectByName(name);
			if (senceObjectByName != null)
			{
				senceObjectByName.AddComponent(scriptName);
			}
			return senceObjectByName;
		}

		public void ShowLoading(bool isShow)
		{
			this.ShowLoading(isShow, string.Empty);
		}

		public void ShowLoading(bool isShow, string msg)
		{
			HUDManager.Instance.ShowLoading(isShow, msg);
		}

		public void AlertMessageTip(string msg)
		{
			FontTipsManager.Instance.ShowTip(msg);
		}

		public void AlertMessageBox(string msg)
		{
			this.AlertMessageBox(AlertMessageType.TIP, msg);
		}

		public void AlertMessageBox(string msg, DelegateEvent onOKEvent)
		{
			this.AlertMessageBox(AlertMessageType.TIP, msg, onOKEvent);
		}

		public void AlertMessageBox(AlertMessageType type, string msg)
		{
			this.AlertMessageBox(type, msg, null);
		}

		/// <summary>
		/// Every alert counts as a modal: it is appended to modelWinList, then the layers of the
		/// scene returned by SceneManager.Instance.CurrentSence are recomputed.
		/// </summary>
		public void AlertMessageBox(AlertMessageType type, string msg, DelegateEvent onOKEvent)
		{
			GameObject item = HUDManager.Instance.AlertMessageBox(type, msg, onOKEvent);
			this.modelWinList.Add(item);
			SceneManager.Instance.CurrentSence.SetWinModel();
		}

		public void AlertConfirm(string msg, DelegateEvent onOKEvent)
		{
			this.AlertMessageBox(AlertMessageType.OKAndCancel, msg, onOKEvent);
		}

		public GameObject ShowWindow(string name)
		{
			return this.ShowWindow(name, WindowShowType.SHOW);
		}

		/// <summary>
		/// When a window's BaseWindow sets isModle, the window joins modelWinList and the layers
		/// are recomputed; otherwise it is stored in _winDic under name. A window without
		/// BaseWindow is returned but kept in neither collection.
		/// </summary>
		public GameObject ShowWindow(string name, WindowShowType showType)
		{
			GameObject gameObject = HUDManager.Instance.ShowWindow(name, false, showType);
			BaseWindow component = gameObject.GetComponent<BaseWindow>();
			if (component != null)
			{
				if (!component.isModle)
				{
					if (!this._winDic.ContainsKey(name))
					{
						this._winDic.Add(name, gameObject);
					}
					else
					{
						this._winDic[name] = gameObject;
					}
				}
				else
				{
					this.modelWinList.Add(gameObject);
					SceneManager.Instance.CurrentSence.SetWinModel();
				}
			}
			return gameObject;
		}

		/// <summary>
		/// _winDic is keyed by the name passed to ShowWindow, so the entry is removed only when
		/// that name matches the object's own name.
		/// </summary>
		public void DelWinWin(GameObject win)
		{
			this.modelWinList.Remove(win);
			if (this._winDic.ContainsKey(win.name))
			{
				this._winDic.Remove(win.name);
			}
		}

		/// <summary>
		/// First drops destroyed entries, stepping i back after RemoveAt so the shifted item is not
		/// skipped. While any modal is open, ordinary windows go to layer 18 and home buttons lock;
		/// with none open, they return to layer 8. Among modals only the last gets layer 8 and the
		/// rest get 18. For example, modals A, B, C give A and B layer 18 and C layer 8, and if C
		/// is a full window, MainInfoWindow is also lifted to 8.
		/// </summary>
		public void SetWinModel()
		{
			GameObject gameObject = null;
			for (int i = 0; i < this.modelWinList.Count; i++)
			{
				gameObject = this.modelWinList[i];
				if (gameObject == null || gameObject.transform == null)
				{
					this.modelWinList.RemoveAt(i);
					i--;
				}
			}
			int num = 8;
			if (this.modelWinList.Count > 0)
			{
				num = 18;
				this.LockHomeObjectButton(true);
			}
			else
			{
				this.LockHomeObjectButton(false);
			}
			foreach (GameObject current in this._winDic.Values)
			{
				if (current != null && current.transform != null)
				{
					current.layer = num;
					NGUITools.SetChildLayer(current.transform, num);
				}
			}
			for (int j = 0; j < this.modelWinList.Count; j++)
			{
				gameObject = this.modelWinList[j];
				if (j == this.modelWinList.Count - 1)
				{
					gameObject.layer = 8;
					NGUITools.SetChildLayer(gameObject.transform, 8);
					if (gameObject.GetComponent<BaseWindow>().isFullWin)
					{
						this._winDic["MainInfoWindow"].layer = 8;
						NGUITools.SetChildLayer(this._winDic["MainInfoWindow"].transform, 8);
					}
				}
				else
				{
					gameObject.layer = 18;
					NGUITools.SetChildLayer(gameObject.transform, 18);
				}
			}
		}

		/// <summary>
		/// Subclass hook, called with true while any modal is open and false otherwise.
		/// </summary>
		public virtual void LockHomeObjectButton(bool isLock)
		{
		}

		/// <summary>
		/// GameObject.Find returns only active objects and null when nothing matches.
		/// </summary>
		public GameObject GetSenceObjectByName(string name)
		{
			GameObject result = null;
			result = GameObject.Find(name);
			return result;
		}

		/// <summary>
		/// Records the new object so Dispose destroys it together with the scene.
		/// </summary>
		public GameObject AddSenceItem(string path, Vector3 position, Vector3 rotation, Vector3 scale)
		{
			GameObject gameObject = null;
			gameObject = MainManager.Instance.ResourcesManager.InstantiateGameObject(path, position, rotation, scale);
			this.gameObjectLists.Add(gameObject);
			return gameObject;
		}

		/// <summary>
		/// Uses the renderer bounds of the object named SenceBackground. Without it, falls back to
		/// a 300 by 300 area centred at (150, 0, 150), spanning 0 to 300 on x and z.
		/// </summary>
		public virtual Bounds GetSenceBounds()
		{
			GameObject gameObject = GameObject.Find("SenceBackground");
			if (gameObject && gameObject.renderer != null)
			{
				return gameObject.renderer.bounds;
			}
			return new Bounds(new Vector3(150f, 0f, 150f), new Vector3(300f, 0f, 300f));
		}

		/// <summary>
		/// Stores the size, subscribes to events, then runs BuildScene on MainManager, because this
		/// class cannot start coroutines itself.
		/// </summary>
		public virtual void OnSceneLoaded()
		{
			Bounds senceBounds = this.GetSenceBounds();
			this.SceneWidth = senceBounds.size.x;
			this.SceneHeight = senceBounds.size.z;
			this.AddSceneEventListent();
			MainManager.Instance.StartCoroutine(this.BuildScene());
		}

		public virtual void InitInfo()
		{
		}

		public virtual void StartShowMonster()
		{
		}

		/// <summary>
		/// Adds one character per frame from SceneManager's players, monsters and NPCs. For
		/// example, 2 players, 3 monsters and 0 NPCs give a total of 5 and progress 20, 40, 60, 80,
		/// 100. With no entries the loops never run, so the division is never reached. Afterwards
		/// it reports 99, runs Initialize, raises OnBuildSceneCompleted, sets StopReciveData to
		/// false and reports 100.
		/// </summary>
		public virtual IEnumerator BuildScene()
		{
			SceneManager senceManager = SceneManager.Instance;
			senceManager.LoadingSenceProgres(senceManager.buildScence, 0);
			int totalNum = senceManager.PlayerDic.Count;
			totalNum += senceManager.MonsterDic.Count;
			totalNum += senceManager.NPCDic.Count;
			int currentNum = 0;
			foreach (PlayerBaseVo current in senceManager.PlayerDic.Values)
			{
				this.OnAddPlayer(current);
				currentNum++;
				senceManager = SceneManager.Instance;
				// Multiplying before the integer division matters; currentNum / totalNum alone
				// would stay 0 until the last item.
				senceManager.LoadingSenceProgres(senceManager.buildScence, 100 * currentNum / totalNum);
				yield return 0;
			}
			foreach (MonsterVo current2 in SceneManager.Instance.MonsterDic.Values)
			{
				this.OnAddMonster(current2);
				currentNum++;
				senceManager = SceneManager.Instance;
				senceManager.LoadingSenceProgres(senceManager.buildScence, 100 * currentNum / totalNum);
				yield return 0;
			}
			foreach (NPCVo current3 in SceneManager.Instance.NPCDic.Values)
			{
				this.OnAddNPC(current3);
				currentNum++;
				senceManager = SceneManager.Instance;
				senceManager.LoadingSenceProgres(senceManager.buildScence, 100 * currentNum / totalNum);
				yield return 0;
			}
			senceManager = SceneManager.Instance;
			senceManager.LoadingSenceProgres(senceManager.buildScence, 99);
			this.Initialize();
			if (this.OnBuildSceneCompleted != null)
			{
				this.OnBuildSceneCompleted();
			}
			NetManager.Instance.StopReciveData = false;
			senceManager = SceneManager.Instance;
			senceManager.LoadingSenceProgres(senceManager.buildScence, 100);
			yield return 1;
		}

		/// <summary>
		/// Reports the async load progress scaled to 0–100 on every frame. Once
		/// Application.isLoadingLevel is false, it unsubscribes itself and calls OnSceneLoaded
		/// exactly once, guarded by Loaded.
		/// </summary>
		public virtual void OnSenceLoading()
		{
			SceneManager sceneManager = SceneManager.Instance;
			sceneManager.LoadingSenceProgres(sceneManager.buildScence, (int)(100f * SceneManager.Instance.LoadingSenceAsync.progress));
			if (Application.isLoadingLevel)
			{
				return;
			}
			if (!this.Loaded)
			{
				this.Loaded = true;
				MainManager.Instance.OnUpdateDelegateEvent -= new DelegateEvent(this.OnSenceLoading);
				this.OnSceneLoaded();
			}
		}

		public virtual void Update()
		{
			if (this.OnUpdate != null)
			{
				this.OnUpdate();
			}
		}

		public virtual void OnFixedUpdate()
		{
		}

		/// <summary>
		/// Unsubscribes first so no frame or server event reaches the scene during teardown.
		/// Windows with a BaseWindow get OnCloseEvent cleared before Close(true), so their close
		/// callbacks do not run; other windows are destroyed directly.
		/// </summary>
		public virtual void Dispose()
		{
			this.RemoveSceneEventListent();
			this.IsAlive = false;
			foreach (GameObject current in this.modelWinList)
			{
				if (current != null && current.transform != null)
				{
					BaseWindow component = current.GetComponent<BaseWindow>();
					if (component != null)
					{
						component.OnCloseEvent = null;
						component.Close(true);
					}
					else
					{
						UnityEngine.Object.Destroy(current);
					}
				}
			}
			this.modelWinList.Clear();
			foreach (GameObject current2 in this._winDic.Values)
			{
				if (current2 != null && current2.transform != null)
				{
					BaseWindow component2 = current2.GetComponent<BaseWindow>();
					if (component2 != null)
					{
						component2.OnCloseEvent = null;
						component2.Close(true);
					}
					else
					{
						UnityEngine.Object.Destroy(current2);
					}
				}
			}
			foreach (Character current3 in this._playerDic.Values)
			{
				current3.Destroy();
			}
			foreach (Character current4 in this._monsterDic.Values)
			{
				if (current4 != null)
				{
					current4.Destroy();
				}
			}
			foreach (Character current5 in this._npcDic.Values)
			{
				if (current5 != null)
				{
					current5.Destroy();
				}
			}
			foreach (Character current6 in this._robotDic.Values)
			{
				if (current6 != null)
				{
					current6.Destroy();
				}
			}
			this._playerDic.Clear();
			this._monsterDic.Clear();
			this._npcDic.Clear();
			this._robotDic.Clear();
			this._winDic.Clear();
			foreach (GameObject current7 in this.gameObjectLists)
			{
				if (current7 != null && current7.transform != null)
				{
					UnityEngine.Object.DestroyObject(current7);
				}
			}
			this.ShowLoading(false);
			// Once everything is destroyed, cached prefabs are cleared, unused assets unloaded and
			// a garbage collection forced.
			ResourcesManager.Instance.ClearPrefab();
			UnityEngine.Resources.UnloadUnusedAssets();
			GC.Collect();
		}

		public bool TryGetSenceObject(ObjectGuid guid, out SenceObject gameObject)
		{
			return this.senceCache.TryGetItem(guid, out gameObject);
		}

		public bool RemoveSenceObject(ObjectGuid guid)
		{
			return this.senceCache.RemoveItem(guid);
		}

		/// <summary>
		/// PLAYER and OTHER_PLAYER read _playerDic, while MONSTER and OTHER_ELEMENT read
		/// _monsterDic. Any other type, NPCs and robots included, or an unknown id gives null.
		/// </summary>
		public virtual Character GetCharacter(CharacterType type, int id)
		{
			Character result = null;
			if (type == CharacterType.PLAYER || type == CharacterType.OTHER_PLAYER)
			{
				if (this._playerDic.ContainsKey(id))
				{
					result = this._playerDic[id];
				}
			}
			else if (type == CharacterType.MONSTER || type == CharacterType.OTHER_ELEMENT)
			{
				if (this._monsterDic.ContainsKey(id))
				{
					result = this._monsterDic[id];
				}
			}
			return result;
		}

		public virtual void ShowBossEffect(bool isShow)
		{
		}

		public virtual void ReEnterScence()
		{
		}

		public virtual void SetAutoFlight(bool isAuto)
		{
		}

		public virtual Vector3 GetNextAreaPos()
		{
			return Vector3.zero;
		}

		public virtual void StoAllAI(bool isStop)
		{
		}

		public void GetHttpData(string action)
		{
			MainManager.Instance.NetworkEngine.GetData(action);
		}

		public void SendDataToServer(ushort cmd)
		{
			this.SendDataToServer(cmd, null);
		}

		/// <summary>
		/// data may be null, as the one-argument overload passes.
		/// </summary>
		public void SendDataToServer(ushort cmd, BaseCommand data)
		{
			NetManager.Instance.SendData(cmd, data);
		}

		public virtual void OnReceiveServerData(int cmd, BaseCommand data)
		{
		}

		public virtual void AddMainPlayer()
		{
		}

		public virtual void OnPlayerDeath(int id)
		{
		}

		public virtual void OnAddPlayer(PlayerBaseVo playerVo)
		{
		}

		public virtual void OnAddMonster(MonsterVo monsterVo)
		{
		}

		/// <summary>
		/// Destroys and removes the id from both monsters and robots, so an id found in both is
		/// cleared from both; unknown ids are ignored.
		/// </summary>
		public virtual void OnRemoveMonster(int id)
		{
			if (this._monsterDic.ContainsKey(id))
			{
				if (this._monsterDic[id] != null)
				{
					this._monsterDic[id].Destroy();
				}
				this._monsterDic.Remove(id);
			}
			if (this._robotDic.ContainsKey(id))
			{
				if (this._robotDic[id] != null)
				{
					this._robotDic[id].Destroy();
				}
				this._robotDic.Remove(id);
			}
		}

		/// <summary>
		/// Calls OnDie rather than Destroy before dropping the entry; robots are not checked here.
		/// </summary>
		public virtual void OnMonsterDeath(int id)
		{
			if (this._monsterDic.ContainsKey(id))
			{
				this._monsterDic[id].OnDie();
				this._monsterDic.Remove(id);
			}
		}

		public virtual void OnAddNPC(NPCVo nPCVo)
		{
		}

		public virtual void OnPlayerConjure(MonsterVo monsterVo)
		{
		}

		public virtual void OnPlayerLevelUp(int oldLevel, int newLevel)
		{
		}

		/// <summary>
		/// Saves the callback, shows loading and starts the payment; OnPayCallBack hides loading
		/// again.
		/// </summary>
		public virtual void PayMentCheck(string payId, DelegateEvent onOKEvent)
		{
			this.OnPaySuccessEvent = onOKEvent;
			SceneManager.Instance.ShowLoading(true);
			PayManager.Instance.Pay(payId);
		}

		/// <summary>
		/// Only flag 1 runs the saved callback, and any other value just hides loading. The
		/// callback stays stored after it runs.
		/// </summary>
		public void OnPayCallBack(int flag)
		{
			if (flag == 1)
			{
				if (this.OnPaySuccessEvent != null)
				{
					this.OnPaySuccessEvent();
				}
			}
			SceneManager.Instance.ShowLoading(false);
		}

		public virtual void CheckBuyCash()
		{
		}

		public virtual void CheckBuyGold()
		{
		}
	}
}
