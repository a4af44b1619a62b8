/*
 * Singleton that drives the move into a game scene. RequestEnterScence saves the old city and map
 * ids, stores the new ones and sends command 12005. If a fight friend with a non-zero id is set,
 * it sends 15606 first, and the 15606 reply sends the enter request again. OnReceiveServerData
 * routes replies. A 12005 reply with result 1 clears the player, NPC and monster tables, fills
 * _curSceneInfoVo, keeps the drop lists and tells MainManager. The LoadSence coroutine then loads
 * that level and hides the loading window when the scene reports it is built. Initialize must run
 * first, because it creates the objects these steps write into.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BrateLix;
using BrateLix.Net;
using BrateLix.LocalData;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.Map;
using BrateLix.Resources;
using BrateLix.Net.Command;
using BrateLix.Scene.Friend;
using BrateLix.Scene.VO.map;

using BrateLix.Scene.Monster;
using BrateLix.Scene.Task;

namespace BrateLix.Scene
{
	//场景管理
	public class SceneManager:BaseManager
	{
		
		
		/// <summary>
		/// LoadSence sends this text at 0 percent through the loading-progress delegate.
		/// </summary>
		public string loadScenceMsg = "";                      //场景加载提示语
	    public string buildScence = "";                      //场景构建提示语	
		private SceneInfoVo _curSceneInfoVo;
		
		/// <summary>
		/// OnLogout shows its prompt only while isLogin is true and isLogout is false, so a second
		/// call during the prompt does nothing.
		/// </summary>
		public bool isLogin = false;        //是否正常登录状态
		bool isLogout = false;              //是否正在登出
		
		/// <summary>
		/// The first ShowLoading creates this window and later calls reactivate it. HideLoading
		/// destroys it and sets it to null, so the next show builds a new one.
		/// </summary>
		public UnityEngine.GameObject sceneLoadingWnd;
		public bool sceneLoadingRandBG;
		
		
		//掉落物品列表
		public List<int> dropList = new List<int>();
		/// <summary>
		/// Both lists are replaced by the lists from the enter reply, not merged with them.
		/// </summary>
		public List<TDropVO> tdropList = new List<TDropVO>();
		public List<TDropVO> overDropList = new List<TDropVO>();
		
		//玩家包
		private Dictionary<int, PlayerBaseVo> playerDic = new Dictionary<int, PlayerBaseVo>();
	    private Dictionary<int, NPCVo> npcDic = new Dictionary<int, NPCVo>();
		private Dictionary<int, MonsterVo> monsterDic = new Dictionary<int,MonsterVo>();
		
		/// <summary>
		/// Reset to 100 on each successful enter; GetAutoId increments before returning, so the
		/// first monster in a scene gets id 101.
		/// </summary>
		private int curAutoMonsterId = 100;
		
		
		//最后发包时间
		private DateTime lastSendDataTime;
		
		#region 属性
		
		/// <summary>
		/// Created eagerly when the class is first used; Instance always returns this one object.
		/// </summary>
		private static readonly SceneManager _instance = new SceneManager();
		
		
		
		//当前城ID
		private int _currentId;
		//当前场景
		private GameScene currentSence;
		
		
		private int _openId;
		
		//场景对象缓存
		private Dictionary<int, SceneInfoVo> _senceDic;
		//异步加载场景
		private AsyncOperation _loadingSenceAsync;
		
		//复活消耗钻石
		public int reviveCost = 0;
		
		private int _curCityId = 0;
		
		private int _curMapId = 0;
	    
		/// <summary>
		/// RequestEnterScence copies the current city and map ids here before it overwrites them.
		/// </summary>
		private int _preCityId = 0;
		
		private int _preMapId = 0;
		
		//加载场景一些信息
		private LoadingSenceProgressDelegateEvent _onLoadingSenceProgressDelegateEvent;
		
		private AddMonsterDelegateEvent _addMonsterDelegateEvent;
		
		private OnPlayerConjureDelegateEvent _onPlayerConjureDelegateEvent;
		
		private RemoveMonsterDelegateEvent _onRemoveMonsterDelegateEvent;
		
		private DelegateEvent _intoSenceFailedDelegateEvent;
		
		//场景数据服务器返回
		private ReceiveNetWorkData _onReceiveServerData;
		
		//武器管理
		private BrateLix.Scene.Weapon.WeaponManager _weaponManager;
		
		public int CurCityId
		{
			get{
				return _curCityId;
			}
			set{
				_curCityId = value;
			}
		}
		
		public int CurMapId
		{
			get{
				return _curMapId;
			}
			set{
				_curMapId = value;
			}
		}
		
		public int PreCityId
		{
			get{
				return _preCityId;
			}
			set{
				_preCityId = value;
			}
		}
		
		public int openId
		{
			get
			{
				return _openId;
			}
			set
			{
				_openId = value;
			}
			
		}
		
		public int PreMapId
		{
			get{
				return _preMapId;
			}
			set{
				_preMapId = value;
			}
		}
		
		public Dictionary<int, SceneInfoVo> senceDic
		{
			get
			{
				return _senceDic;
			}
			set
			{
				_senceDic = value;
			}
			
		}
		
		public AsyncOperation LoadingSenceAsync
		{
			get
			{
				return _loadingSenceAsync;
			}
			set
			{
				_loadingSenceAsync = value;
			}
			
		}
		
		public LoadingSenceProgressDelegateEvent OnLoadingSenceDelegateEvent
		{
			set{
				_onLoadingSenceProgressDelegateEvent = value;
			}
			
			get{
				return _onLoadingSenceProgressDelegateEvent;
			}
		}
		
		public int CurrentId
		{
			get
			{
				return _currentId;
			}
			set
			{
				_currentId = value;
			}
		}
		
		public SceneInfoVo CurSceneInfoVo
		{
			get
			{
				return _curSceneInfoVo;
			}
			set{
				_curSceneInfoVo = value;
			}
			
		}
		
		public BrateLix.Scene.Weapon.WeaponManager WeaponManager
		{
			get
			{
				return _weaponManager;
			}
			set
			{
				_weaponManager = value;
			}
		}
		
		
		public Dictionary<int, PlayerBaseVo> PlayerDic{
			get{
				return playerDic;
			}
		}
		
		public Dictionary<int, NPCVo> NPCDic{
			get{
				return npcDic;
			}
		}
		
		public Dictionary<int, MonsterVo> MonsterDic{
			get{
				return monsterDic;
			}
		}
		
		//副本等级
		private int _curFubenLevel;		

		public int CurFubenLevel
		{
			get{
				return _curFubenLevel;
			}
			set{
				_curFubenLevel = value;
			}
		}
		#endregion
		
		public bool isBack;
		
		public static SceneManager Instance
		{
			get{ return _instance; }
		}
		
		public GameScene CurrentSence
		{
			get{ return currentSence; }
			set{ currentSence = value; }
		}
		
		
		
		public DelegateEvent IntoSenceFailedDelegateEvent
		{
			get{return _intoSenceFailedDelegateEvent;}
		}
		
		//场景数据服务器返回
		public ReceiveNetWorkData OnReceiveServerDataDelegate
		{
			get{ return _onReceiveServerData; }			
			set{ _onReceiveServerData = value; }
		}
		
		public AddMonsterDelegateEvent OnAddMonsterDelegateEvent
		{
			get{ return _addMonsterDelegateEvent; }
			set{ _addMonsterDelegateEvent = value; }
		}
		
		public RemoveMonsterDelegateEvent OnRemoveMonsterDelegateEvent
		{
			get{return _onRemoveMonsterDelegateEvent; }
			set{_onRemoveMonsterDelegateEvent = value;}
		}
		
		public OnPlayerConjureDelegateEvent OnPlayerConjureDelegateEvent
		{
			get{ return _onPlayerConjureDelegateEvent; }
			set{ _onPlayerConjureDelegateEvent = value; }
		}
		
		
		
		/// <summary>
		/// Creates the scene cache and _curSceneInfoVo before subscribing to network replies,
		/// because the 12005 reply handler writes straight into _curSceneInfoVo.
		/// </summary>
		public override void Initialize()
		{
			currentSence = null;
		
			_senceDic = new Dictionary<int, SceneInfoVo>();
			
			//加载场景配置信息
			LoadConfig();
			
			_curSceneInfoVo = new SceneInfoVo();
			
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
			MainManager.Instance.OnGameBackHomeDelegateEvent += OnGameBackHome;
			MainManager.Instance.OnGameComeBackDelegateEvent += OnGameComeBack;
			
			base.Initialize();
		}
		
		
		/// <summary>
		/// Removes itself from the game-start event, so one subscription runs it at most once.
		/// </summary>
		public override void OnStartGame()
		{
			MainManager.Instance.OnGameStartDelegateEvent -= OnStartGame;
		}
		
		
		public void LoadConfig()
		{
			
		}
		
		//加载场景
		public virtual void ShowLoading()
		{
			if(sceneLoadingWnd == null)
			{
				sceneLoadingWnd = HUDManager.Instance.ShowModelWindow("SceneLoadingWnd");
			}else{
				sceneLoadingWnd.SetActive(true);
			}
		}
		
		//隐藏加载图
		public virtual void HideLoading()
		{
			if( sceneLoadingWnd != null )
			{
				ResourcesManager.Instance.DestoryGameObject(sceneLoadingWnd);
				sceneLoadingWnd = null;
			}
		}
		public bool SceneLoadingShowing()
		{
			// True only when the window exists and is active in the hierarchy; a window hidden
			// with SetActive(false) counts as not showing.
			return sceneLoadingWnd!=null && sceneLoadingWnd.activeInHierarchy;
		}
		
		/// <summary>
		/// Disposes the old scene before the new one is assigned, then subscribes to build
		/// completion before the async load starts, so HideLoading runs when the build completes.
		/// OnSenceLoading is added to the update delegate and this method does not remove it.
		/// </summary>
		public IEnumerator LoadSence(GameScene gameSence)
		{
			ShowLoading();
			
			
			LoadingSenceProgres(loadScenceMsg, 0);
			
			//清除场景
			DisposeSence();
			
			currentSence = gameSence;
			currentSence.Loaded = false;
			
			//场景载入完成
			currentSence.OnBuildSceneCompleted += OnBuildSceneCompleted;
			
			// Loads the level named by resId, which the 12005 reply sets, so that reply must be
			// handled before this coroutine runs.
			_loadingSenceAsync = Application.LoadLevelAsync(_curSceneInfoVo.resId);
			//加载场景进度
			MainManager.Instance.OnUpdateDelegateEvent += currentSence.OnSenceLoading;
			
			// Runs after the old scene is disposed, so assets only it used can be freed.
			UnityEngine.Resources.UnloadUnusedAssets();
			
			yield return 0;
			
		}
		
		//加载进度
		public void LoadingSenceProgres(string txtMessage, int percent)
		{
			if( _onLoadingSenceProgressDelegateEvent != null )
			{
				_onLoadingSenceProgressDelegateEvent(txtMessage, percent);
			}
		}
		
		//场景已加载完成
		public void OnBuildSceneCompleted()
		{
			HideLoading();
		}
		
		/// <summary>
		/// Linear scan that returns the first match in dictionary order, or null when no entry
		/// matches.
		/// </summary>
		public NPCVo GetNPCByTypeId(int typeId)
		{
			foreach(NPCVo vo in npcDic.Values)
			{
				if( vo.typeId == typeId )
					return vo;
			}
			return null;
		}
		
		/// <summary>
		/// Matches on the mid field, not on the dictionary key, which is the auto id.
		/// </summary>
		public MonsterVo GetMonsterByTypeId(int typeId)
		{
			foreach(MonsterVo vo in monsterDic.Values)
			{
				if( vo.mid == typeId )
					return vo;
			}
			return null;
		}
		
		public MonsterVo GetMonsterByName(string name)
		{
			foreach(MonsterVo vo in monsterDic.Values)
			{
				if( vo.name == name )
					return vo;
			}
			return null;
		}
		
		/// <summary>
		/// 注销
		/// </summary>
		public void UnInitialize()
		{
			
			// Reverses the subscriptions made in Initialize. After this, senceDic returns null
			// until Initialize runs again.
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
			
			MainManager.Instance.OnGameBackHomeDelegateEvent -= OnGameBackHome;
			MainManager.Instance.OnGameComeBackDelegateEvent -= OnGameComeBack;
			
			DisposeSence();
			
			if( _senceDic != null )
			{
				_senceDic.Clear();
			}
			
			_senceDic = null;
		}
		
		//销毁场景
		public void DisposeSence()
		{
			if( currentSence!=null )
			{
				currentSence.Dispose();
			}
			
			currentSence = null;
		}
		
		//释放场景数据
		public void clearData()
		{
			// currentSence must not be null here. The listeners are removed before the three
			// tables are emptied.
			currentSence.RemoveSceneEventListent();
			//清空玩家队列
			playerDic.Clear();
		
			//清空NPC列表
			npcDic.Clear();
		
			//清空怪物列表
			monsterDic.Clear();
			
		}
		
		//获取怪物自动ID
		public int GetAutoId()
		{
			curAutoMonsterId++;
			return curAutoMonsterId;
		}
		
		public override void OnReceiveServerData(int cmd, BaseCommand data)
		{
			
			// Only 12005 and 15606 are handled here; every other command goes to
			// _onReceiveServerData when it is set.
			switch(cmd)
			{
				case 12005:
					OnRequestEnterSenceCallBack((SCMD12005)data);
					break;
				case 15606:
					//好友副本数据返回
					if( FriendManager.Instance.fightFriendVO != null )
					{
						
						FriendManager.Instance.fightFriendVO = null;
						FriendManager.Instance.OtherPlayerBaseVO = ((SCMD15606)data).userInfo;//获取该好友附属信息
						
						RequestEnterScence(_curCityId, _curMapId);
					}
					break;
				default:
					if( _onReceiveServerData != null )
					{
						_onReceiveServerData(cmd, data);
					}
					break;
				
			}
		}
		
		//当进入游戏的时候初次进入场景
		public void EnterHomeScence()
		{
			// Enters city 0, map 100.
			RequestEnterScence(0, 100);
		}
		
		public void RequestEnterScence(int cityId, int mapId)
		{
			ShowLoading(true);
			
			// The ids are saved even on the friend path, because the 15606 reply later reuses
			// _curCityId and _curMapId.
			_preCityId = _curCityId;
			_preMapId = _curMapId;
			_curCityId = cityId;
			_curMapId = mapId;
			
			CCMD12005 ccmd = new CCMD12005();
			ccmd.cityId = cityId;
			ccmd.mapId = mapId;
			ccmd.model = _curFubenLevel;
			if(FriendManager.Instance.fightFriendVO != null)
			{
				ccmd.friendId = FriendManager.Instance.fightFriendVO.player_id;
				// A friend id of 0 counts as no friend; the 12005 request then goes out with
				// friendId 0.
				if (ccmd.friendId != 0) 	// having friend Id
				{
					CCMD15606 clientCommand = new CCMD15606();
					clientCommand.uid = ccmd.friendId;
					clientCommand.type = 1;
					SendDataToServer(15606, clientCommand);
					return;
				}
			}
			NetManager.Instance.SendData(12005, ccmd);
		}
		
		//当死亡重新进入场景
		public void ReEnterScence()
		{
			RequestEnterScence(_curCityId, _curMapId);
		}
		
		/**
		 * 响应请求进入场景结果并处理
		 * */
		private void OnRequestEnterSenceCallBack(SCMD12005 data)
		{
			// OnGameStartDelegateEvent fires only on the change into ENTER_SENCE, not on later
			// enters. This happens whatever the result is.
			if (MainManager.Instance.gameState != GameState.ENTER_SENCE)
            {
                MainManager.Instance.gameState = GameState.ENTER_SENCE;
                if (MainManager.Instance.OnGameStartDelegateEvent != null)
                {
                    MainManager.Instance.OnGameStartDelegateEvent();
                }
            }
			
			// Any other result changes nothing here, so the old scene data and the saved city and
			// map ids stay as they were.
			if(data.result == 1)
			{
				//清除数据
				//清除场景物品
				clearData();
				//复活消耗
				reviveCost = data.reviveCost;
				
				//清除好友副本数据
				FriendManager.Instance.fightFriendVO = null;
				
				//记录当前进入结果ID
				_currentId = data.result;
				
				//服务返回当前进入场景数据
				_curSceneInfoVo.cityId = _curCityId;
				_curSceneInfoVo.id = data.sceneid;
				
				// Scene 100 uses resource "100" and type 0. Any other id looks up the map in the
				// config of _curCityId and turns its resid into the level name, for example 2003
				// becomes "2003".
				if( _curSceneInfoVo.id == 100 )//进入城镇
				{
					_curSceneInfoVo.resId = "100";
					_curSceneInfoVo.type = 0;
					
				}else{//进入副本
					CityVO cityVO = MapManager.Instance.GetCityVOById(_curCityId);
					MapVO mapVO = cityVO.GetMapVo(Instance.CurSceneInfoVo.id);
					_curSceneInfoVo.resId = mapVO.resid.ToString();
					_curSceneInfoVo.type = mapVO.type;
				}
				
				//掉落物品列表
				dropList = data.dropList;
				tdropList = data.tdropList;
				overDropList = data.overDropList;
				
				//怪物自动ID
				curAutoMonsterId = 100;
				
				//进入新场景，停止消息收取
				NetManager.Instance.StopReciveData = true;
				
				MainManager.Instance.OnEntedSence(_curSceneInfoVo.id, _curSceneInfoVo.type);
			}
		}
		
		/// <summary>
		/// Builds a monster record with the given type id and hp, mp and both limits set to 100.
		/// The level field keeps its default.
		/// </summary>
		public SCMD12007 GetMonsterData(int typeId)
		{
			SCMD12007 monsterNode = new SCMD12007();
			monsterNode.c_typeId = typeId;
			monsterNode.d_hp = monsterNode.f_hp_lim = 100;
			monsterNode.e_mp = monsterNode.g_mp_lim = 100;
			
			return monsterNode;
		}
		
		
		public void OnAddMonsterByTypeID(int typeId, UnityEngine.Vector2 pos)
		{
			SCMD12007 monsterNode = GetMonsterData(typeId);
			
			// The cast drops the fraction, so 12.7 becomes 12.
			monsterNode.a_x = (ushort)pos.x;
			monsterNode.b_y = (ushort)pos.y;
			
			OnAddMonster(monsterNode);
		}
		
		public void OnAddMonster(SCMD12007 monsterNode)
		{
			OnAddMonster(monsterNode, true);
		}
		
		/// <summary>
		/// Copies a template from MonsterManager for the type and level and does nothing if none
		/// exists. It then gives the monster a fresh auto id, sets maxHp from hp, sets the
		/// position, stores it and notifies the add listener.
		/// </summary>
		private void OnAddMonster(SCMD12007 monsterNode, bool showBirth)
		{
			MonsterVo monsterVo = null;
			
			monsterVo = MonsterManager.Instance.GetMonsterVo(monsterNode.c_typeId, (int)monsterNode.h_lev);
			
			if( monsterVo == null )
			{
				return;
			}
			
			monsterVo.id = GetAutoId();
			
			monsterVo.maxHp = monsterVo.hp;
			
			monsterVo.x = monsterNode.a_x;
			monsterVo.y = monsterNode.b_y;
			
			// Adding or overwriting means a repeated id replaces the entry instead of throwing.
			if( !monsterDic.ContainsKey(monsterVo.id))
			{
				monsterDic.Add(monsterVo.id, monsterVo);
			}else{
				monsterDic[monsterVo.id] = monsterVo;
			}
			
			if( _addMonsterDelegateEvent != null )
			{
				_addMonsterDelegateEvent(monsterVo);
			}
			
		}
		
		/// <summary>
		/// Keeps the id that MonsterManager returned instead of taking an auto id, so a conjure
		/// with an id already in use replaces that monster. The position is copied only when a
		/// conjure listener is set.
		/// </summary>
		public void OnPlayerConjure(SCMD20022 data)
		{
			MonsterVo monsterVo = MonsterManager.Instance.GetMonsterVo(data.a_id, data.level);
			
			if( monsterVo == null )
			{
				return;
			}
			
			if( !monsterDic.ContainsKey(monsterVo.id))
			{
				monsterDic.Add(monsterVo.id, monsterVo);
			}else{
				monsterDic[monsterVo.id] = monsterVo;
			}
			
			if( _onPlayerConjureDelegateEvent != null )
			{
				monsterVo.x = data.a_x;
				monsterVo.y = data.a_y;
				_onPlayerConjureDelegateEvent(monsterVo);
			}
		}
		
		/// <summary>
		/// The remove listener is notified even when the id was not in the table.
		/// </summary>
		public void RemoveMonster(int id)
		{
			if( monsterDic.ContainsKey(id))
			{
				monsterDic.Remove(id);
			}
			
			if( _onRemoveMonsterDelegateEvent != null )
			{
				_onRemoveMonsterDelegateEvent(id);
			}
		}
		//手机号充值回调
		public void OnPayCallBack(int id, string paykey, string security)
		{
			CCMD30000 ccmd = new CCMD30000();
			ccmd.id = id;
			ccmd.paykey = paykey;
			ccmd.security = security;
			
			SendDataToServer(30000, ccmd);
			HUDManager.Instance.ShowLoading(false);
		}
		
		/// <summary>
		/// 游戏回来了
		/// </summary>
		private void OnGameComeBack()
		{
		}
		
		
		/// <summary>
		/// 游戏退回主界面了
		/// </summary>
		private void OnGameBackHome()
		{
		}
		
		/// <summary>
		/// 退出游戏
		/// </summary>
		public void OnLogout()
		{
			// The heartbeat stops before the prompt appears, and DoLogout runs as the prompt's OK
			// callback.
			if( !isLogout && isLogin)
			{
				isLogout = true;
				//停止心跳
				NetManager.Instance.RunHeartBeat(false);
				currentSence.AlertMessageBox(AlertMessageType.OK, 
					BralaVio.FightCorpse.Common.LanguageManager.Instance.GetValueByKey("LOGOUT_MESSAGE"), 
				DoLogout);
			}
		}
		
		public void DoLogout()
		{
			// Clears the flag first, so OnLogout can run again once logout has finished.
			isLogout = false;
			
			MainManager.Instance.ResumeGame();
			//重置网络连接
			
			NetManager.Instance.Reset();
			
			MainManager.Instance.Logout();
		}
		
	}
}
