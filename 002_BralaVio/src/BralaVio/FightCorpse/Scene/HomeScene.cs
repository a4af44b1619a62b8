/*
 * Builds and runs the home hub scene. On load it spawns gesture input, a camera and the home
 * object, opens the two info windows, wires the info window's button callbacks and floats
 * localized titles over the scene props, then chooses which window opens first. Finger down, up
 * and move handlers raycast into the "mapsystem" layer to pick a prop, animate it, and on release
 * route it by object name to a window opener. Each opener stores its window in winTran and calls
 * HideBack, which pauses camera control and hooks the window's close event. While winTran is set,
 * taps are ignored; closing clears it and refreshes notices and lock titles.
 */
using System; 
using UnityEngine; 
using BrateLix.Scene;
using BrateLix.HUD.Windows;
using BrateLix;
using BrateLix.HUD;
using BrateLix.Resources;
using BralaVio.FightCorpse.Scene.CameraControll;
using BralaVio.FightCorpse.HUD.Windows;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.VO;
using System.Collections.Generic;
using BralaVio.FightCorpse.Scene.OpenFunction;
using BralaVio.FightCorpse.VO.Funciton;
using BrateLix.Scene.Arena;
using BrateLix.Scene.Challenge;
using BrateLix.Scene.Shop;
using BralaVio.FightCorpse.Pay;

namespace BralaVio.FightCorpse.Scene
{
	//'gongnengmoxinh'对象名称
	public class HomeScene : GameScene {
		/// <summary>
		/// Base tween time. Press and drag-cancel tweens use half of it: 0.2 / 2 = 0.1 seconds.
		/// </summary>
		private float showTimeIntval = 0.2f;

		/// <summary>
		/// The window currently opened through this scene. While it is non-null, prop taps are
		/// ignored, and only OnWinCloseEvent clears it.
		/// </summary>
		private Transform winTran;
		public HomeCameraControll mHomeCameraControll;
		/// <summary>
		/// Keyed by language key. SetFunctionOpen reads it with the indexer, so ShowTitle must fill
		/// it first or the lookups throw.
		/// </summary>
		public Dictionary<string, HomeObjectTitle> titleList = new Dictionary<string, HomeObjectTitle>();
		private HomeInfoWindow homeInfoWindow;
		private MainInfoWindow mainInfoWindow;

		/// <summary>
		/// Prop under the pressing finger, that finger's index, and the prop's scale before the
		/// press so it can be restored.
		/// </summary>
		private GameObject clickObject;
		int fingerId;
		Vector3 clickObjectScale;
		private BaseWindow baseWindow;
		/// <summary>
		/// Copied from SceneManager on load. In OpenWindow, 1, 2 and 3 open the strengthen, bag and
		/// weapon windows; any nonzero value also skips the return/VIP flow below.
		/// </summary>
		int _openId;

		/// <summary>
		/// Set through LockHomeObjectButton; while true, finger presses and releases on props are
		/// ignored.
		/// </summary>
		bool isLockObjectButton;

		public override void OnSceneLoaded() {
			// Take the request and reset it, so a later load of this scene does not reopen the
			// same window.
			_openId = SceneManager.Instance.openId;
			SceneManager.Instance.openId = 0;
			_sceneType = 0;
			ResourcesManager.Instance.InstantiateGameObject ("Prefab/FingerGestures");
			// A camera is spawned only when none is tagged main, because the lines below
			// dereference Camera.main.
			if(Camera.main == null) {
				ResourcesManager.Instance.InstantiateGameObject ("Prefab/HomeCamera");
			} 

			var homeObj = ResourcesManager.Instance.InstantiateGameObject ("Prefab/HomeObject", new Vector3 (-10f, 1.5f, -4f), Vector3.zero, Vector3.one);

			mHomeCameraControll = homeObj.GetComponent<HomeCameraControll> ();

			Camera.main.GetComponent<BrateLix.Scene.CameraControll.CameraFollow> ().target = homeObj.transform;
			Camera.main.GetComponent<BrateLix.Scene.CameraControll.CameraFollow> ().SetPosition (homeObj.transform);

			// The delegate assignments, SetNotice and SetFunctionOpen below all dereference these
			// two windows.
			this.mainInfoWindow = ShowWindow("MainInfoWindow").GetComponent<MainInfoWindow>();
			this.homeInfoWindow = ShowWindow("HomeInfoWindow").GetComponent<HomeInfoWindow>();
			base.OnSceneLoaded ();

			AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1007), mainInfoWindow.gameObject);
			Input.multiTouchEnabled = true;
			homeInfoWindow.ShowChatWinDelegate = OnShowChatWin;
			homeInfoWindow.ShowShopWinDelegate = OnShowSkopWin;
			homeInfoWindow.ShowChongZhiWinDelegate = OnShowChongZhiWin;
			homeInfoWindow.ShowArenaWinDelegate = OnShowArenaWin;
			homeInfoWindow.ShowTaskWinDelegate = OnShowTaskWin;
			homeInfoWindow.ShowChallengeWinDelegate = OnShowChallengeWin;
			homeInfoWindow.ShowMailWinDelegate = OnShowMailWin;
			homeInfoWindow.ShowDialyCheckDelegate = OnShowDialyCheckWin;
			homeInfoWindow.ShowFriendDelegate = OnShowFriendWin;

			// Undone in Dispose; the handlers stay attached to these static events until then.
			FingerGestures.OnFingerDown += OnFingerDown;
			FingerGestures.OnFingerUp += OnFingerUp;
			FingerGestures.OnFingerMoveBegin += OnFingerMoveBegin;

			// ShowTitle fills titleList before SetFunctionOpen indexes it.
			ShowTitle ();
			RoleManager.Instance.ResetPlayerData ();
			SceneManager.Instance.sceneLoadingRandBG = true;
            NewStepManager.Instance.CurStep = RoleManager.Instance.roleBaseInfo.newstep;
            SetFunctionOpen();
			LoadPref ();

			// Auto-open only when no unlock effect is showing, no window was requested and no
			// tutorial step is active. A return from arena, challenge or world map reopens that
			// window and defers the VIP prompt to its close; otherwise the VIP prompt shows now.
			if(!OpenFunctionManager.Instance.ShowFunctionOpenEffect() && _openId == 0 && !NewStepManager.Instance.IsNewStep()) {
				if(ArenaManager.Instance.isBack) {
					ArenaManager.Instance.isBack = false;
					OnShowArenaWin();
					// HideBack assigned OnCloseEvent with =, so this += adds OnShowVIP after
					// OnWinCloseEvent rather than replacing it.
					winTran.GetComponent<BaseWindow>().OnCloseEvent += OnShowVIP;
				} else if(ChallengeManager.Instance.isBack) {
					ChallengeManager.Instance.isBack = false;
					OnShowChallengeWin();
					winTran.GetComponent<BaseWindow>().OnCloseEvent += OnShowVIP;
				} else if(SceneManager.Instance.isBack) {
					OnShowWorldMap();
					winTran.GetComponent<BaseWindow>().OnCloseEvent += OnShowVIP;
				} else {
					OnShowVIP();
				}
			}
			SetNotice ();

			// Adds a camera fade overlay and fades it to 0 over 1 second.
			iTween.CameraFadeAdd ();
			iTween.CameraFadeTo (0.0f, 1.0f);
			PayManager.Instance.Init ();
			// Runs last, after all setup; with _openId 0 it opens nothing.
			OpenWindow();
		}

		/// <summary>
		/// Shows WorldMap, FuBenWindow (after SetData(1)) and BagBgWindow in turn and closes each
		/// at once, so none stays open.
		/// </summary>
		private void LoadPref() {
			GameObject tmpgo = ShowWindow ("WorldMap");
			tmpgo.GetComponent<BaseWindow> ().Close ();
			tmpgo = ShowWindow ("FuBenWindow");
			tmpgo.GetComponent<FuBenWindow> ().SetData (1);
			tmpgo.GetComponent<BaseWindow> ().Close ();
			tmpgo = ShowWindow ("BagBgWindow");
			tmpgo.GetComponent<BaseWindow> ().Close ();
		}

		/// <summary>
		/// Walks every lock entry. Ids 1–8, 16 and 17 pick the matching prop title; ids 7 and 9–15
		/// also update the info window through CheckFunctionLock; other ids are skipped. A label
		/// becomes empty when the required level is 999 or more, the feature name when open, and
		/// otherwise OPEN_LEVEL with '#' replaced by the level, e.g. level 15 puts "15" in place of
		/// '#'.
		/// </summary>
		public void SetFunctionOpen() {
			int level = RoleManager.Instance.roleBaseInfo.level;
			string text = String.Empty;
			UILabel lab = null;
			Dictionary<int, FuncitonLockVO> list = OpenFunctionManager.Instance.FuncitonLockVODic;
			foreach(FuncitonLockVO vo in list.Values) {
				// Reset for each entry, so ids without a prop never reuse the previous entry's
				// label.
				lab = null;

				switch (vo.id) {
				case 1://武器
					lab = titleList["HOME_TILE_WEAPON_PART"].GetComponent<HomeObjectTitle> ().txtTitle;
					text = LanguageManager.Instance.GetValueByKey("HOME_TILE_WEAPON_PART");
					break;
				case 2://装备
					lab = titleList["HOME_TILE_EQUIP_POLISH"].GetComponent<HomeObjectTitle> ().txtTitle;
					text = LanguageManager.Instance.GetValueByKey("HOME_TILE_EQUIP_POLISH");
					break;
				case 16://背包
					lab = titleList["HOME_TILE_BACKPACK"].GetComponent<HomeObjectTitle> ().txtTitle;
					text = LanguageManager.Instance.GetValueByKey("HOME_TILE_BACKPACK");
					break;
				case 3://地图
					lab = titleList["HOME_TILE_MAP"].GetComponent<HomeObjectTitle> ().txtTitle;
					text = LanguageManager.Instance.GetValueByKey("HOME_TILE_MAP");
					break;
				case 4://押镖
					lab = titleList["HOME_TILE_BET"].GetComponent<HomeObjectTitle> ().txtTitle;
					text = LanguageManager.Instance.GetValueByKey("HOME_TILE_BET");
					break;
				case 5://技能
					lab = titleList["HOME_TILE_SKILL"].GetComponent<HomeObjectTitle> ().txtTitle;
					text = LanguageManager.Instance.GetValueByKey("HOME_TILE_SKILL");
					break;
				case 6://聚气
					lab = titleList["HOME_TILE_UPPOWER"].GetComponent<HomeObjectTitle> ().txtTitle;
					text = LanguageManager.Instance.GetValueByKey("HOME_TILE_UPPOWER");
					break;
				case 7://好友
					homeInfoWindow.CheckFunctionLock(vo, level);
					lab = titleList["HOME_TILE_FRIEND"].GetComponent<HomeObjectTitle> ().txtTitle;
					text = LanguageManager.Instance.GetValueByKey("HOME_TILE_FRIEND");
					break;
				case 8://材料
					lab = titleList["HOME_TILE_MATERIAL"].GetComponent<HomeObjectTitle> ().txtTitle;
					text = LanguageManager.Instance.GetValueByKey("HOME_TILE_MATERIAL");
					break;
				case 17://强化
					lab = titleList["HOME_TILE_STREN"].GetComponent<HomeObjectTitle> ().txtTitle;
					text = LanguageManager.Instance.GetValueByKey("HOME_TILE_STREN");
					break;
				case 9:
				case 10:
				case 11:
				case 12:
				case 13:
				case 14:
				case 15:
					homeInfoWindow.CheckFunctionLock(vo, level);
					break;
				default:
					break;
				}

				if(lab != null) {
					// Checked before isOpen, so a level of 999 or more blanks the title even for
					// an open entry.
					if(vo.level >= 999) {
						lab.text = String.Empty;
					} else if(vo.isOpen == true) {
						lab.text = text;
					} else {
						text = LanguageManager.Instance.GetValueByKey("OPEN_LEVEL");
						text = text.Replace("#", vo.level.ToString());
						lab.text = text;
					}
				}
			}
		}

		void CheckNewStep() {
            NewStepManager.Instance.CheckNewStep();
		}

		/// <summary>
		/// Each call finds a named child under the "gongnengmoxinh" root and attaches a floating
		/// title; running it twice would throw on the duplicate dictionary keys.
		/// </summary>
		private void ShowTitle() {
			GameObject targetObj = GameObject.Find ("gongnengmoxinh");
			SetScenceObjectTitle (targetObj, "shubao01", "HOME_TILE_BACKPACK");
			SetScenceObjectTitle (targetObj, "wangge01", "HOME_TILE_WEAPON_PART");
			SetScenceObjectTitle (targetObj, "qiangba", "HOME_TILE_SKILL");
			SetScenceObjectTitle (targetObj, "gongzuotai01", "HOME_TILE_EQUIP_POLISH");
			SetScenceObjectTitle (targetObj, "ditu01", "HOME_TILE_MAP");
			SetScenceObjectTitle (targetObj, "zuozi02", "HOME_TILE_BET");
			SetScenceObjectTitle (targetObj, "jiazi01", "HOME_TILE_MATERIAL");
			SetScenceObjectTitle (targetObj, "shadai01", "HOME_TILE_UPPOWER");
			SetScenceObjectTitle (targetObj, "beizi01", "HOME_TILE_FRIEND");
			SetScenceObjectTitle (targetObj, "daojuxiangzi", "HOME_TILE_STREN");
			SetScenceObjectTitle (targetObj, "yifugui01", "HOME_TILE_TUJIAN");
		}

		private void SetScenceObjectTitle(GameObject parent, string objName, string title) {
			// Anchors on the prop's child called "title"; UIFollowTarget keeps the HUD label over
			// that transform.
			Transform t = parent.transform.FindChild (objName + "/title");
			HomeObjectTitle title_item = NGUITools.AddChild (HUDRoot.go, ResourcesManager.Instance.LoadGameObject (ResourcesManager.HUD_Prefab_Path + "/HomeObjectTitle")).GetComponentInChildren<HomeObjectTitle> ();
			title_item.name = "HUDText_";
			UIFollowTarget ift = title_item.gameObject.AddComponent<UIFollowTarget> ();
			ift.target = t;
			title_item.txtTitle.text = LanguageManager.Instance.GetValueByKey (title);
			// Dictionary.Add throws if this key is already present.
			titleList.Add(title, title_item);
		}

		/// <summary>
		/// Refreshes the badge flags on the task, mail and friend buttons; OnWinCloseEvent also
		/// calls it when a tracked window closes.
		/// </summary>
		public void SetNotice(){
			bool isTaskNotice =	NoticeManager.Instance.CheckTaskNotice();
            homeInfoWindow.btnTask.GetComponent<NoticeItem>().isNotice = isTaskNotice ;
            homeInfoWindow.btnMail.GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.CheckMailNotice();
            homeInfoWindow.btnFriend.GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.ChecFriendNotice();
		}

		public void MainInfoSetValue(int index, string value){
			mainInfoWindow.SetValue (index, value);
		}

		public override void LockHomeObjectButton(bool isLock) {
			isLockObjectButton = isLock;
		}

		/// <summary>
		/// Skips the press while a window is open or props are locked. A hit on the GUI layer from
		/// any non-main camera means the tap belongs to the UI, so no prop is picked. Otherwise a
		/// main-camera ray against "mapsystem" picks the prop: it records the finger and original
		/// scale, plays a sound, tints it red and scales it to 110% over 0.1 s.
		/// </summary>
		void OnFingerDown(int fingerIndex, Vector2 fingerPos)
		{
			//异次元界面打开后无法返回游戏
			//添加条件 winTran为空值时
			if(winTran != null || isLockObjectButton) {
				return;
			}

			Vector3 pressPosition = fingerPos; 
			// A press at exactly (0, 0) is treated as no press.
			if (pressPosition != Vector3.zero) {
				//如果点到东西了，用射线判断，如果不是GUI层，就不触发射线
				foreach (Camera cam in Camera.allCameras) {
					if (cam.transform != Camera.main.transform) { 
						//触屏像素投形为射线
						Ray screenray = cam.ScreenPointToRay (pressPosition);
						RaycastHit hit;
						// Mask with one bit for the named layer, e.g. layer 8 gives 1 << 8 = 256.
						LayerMask layerMask = 1 << LayerMask.NameToLayer("GUI");
						var hits = Physics.Raycast (screenray, out hit, Mathf.Infinity, layerMask.value);
						if (hits) {
							return;
						}
					}
				}

				Ray ray = Camera.main.ScreenPointToRay (pressPosition);
				RaycastHit hititem;
				LayerMask layerMask2 = 1 << LayerMask.NameToLayer("mapsystem");
				var hit2 = Physics.Raycast (ray, out hititem, Mathf.Infinity, layerMask2.value);
				if (hit2) {
					clickObject = hititem.transform.gameObject;
					fingerId = fingerIndex;
					TweenColor.Begin (clickObject, showTimeIntval / 2, Color.red);
					
					// Saved before the scale tween starts, so release and drag restore the real
					// size.
					clickObjectScale = clickObject.transform.localScale;
					AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1113), clickObject);
					//按下
					TweenScale.Begin (clickObject, showTimeIntval/2, clickObjectScale*1.1f);
				}
			}
		}

		/// <summary>
		/// Only the finger that pressed the prop completes the click. Colour and scale snap back
		/// with duration 0 before the window opens, and clickObject is cleared so another release
		/// does nothing.
		/// </summary>
		void OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
		{
			//异次元界面打开后无法返回游戏
			//添加条件 winTran为空值时
			if(winTran != null || isLockObjectButton) {
				return;
			}
			if (fingerId == fingerIndex && clickObject != null) {
				if(winTran != null) {
					return;
				}
				TweenColor.Begin (clickObject, 0, Color.white);
				TweenScale.Begin (clickObject, 0, clickObjectScale);
				//调用抬起
				OnClickObject (clickObject);
				clickObject = null;
			}
		}

		/// <summary>
		/// A drag by any finger cancels the pending click: the prop eases back over 0.1 s and the
		/// later finger-up finds no clickObject.
		/// </summary>
		void OnFingerMoveBegin(int fingerIndex, Vector2 fingerPos)
		{
			if (clickObject != null) {
				TweenColor.Begin (clickObject, showTimeIntval / 2, Color.white);
				TweenScale.Begin (clickObject, showTimeIntval / 2, clickObjectScale);
				clickObject = null;
			}
		}

		public override void RemoveSceneEventListent() {
			base.RemoveSceneEventListent ();
		}

		/// <summary>
		/// Routes by prop name. "zuozi01" and "gongzuotai01" open the same window, "shadai01" only
		/// shows a waiting message, and unknown names do nothing. baseWindow is cleared here and
		/// set again by HideBack when an opener succeeds.
		/// </summary>
		public void OnClickObject(GameObject obj) {
			baseWindow = null;
			switch (obj.name) {
				case "ditu01":
					OnShowWorldMap ();
					break;
				case "shadai01":
					AlertMessageTip(LanguageManager.Instance.GetValueByKey("WAITTING_FUNCTION"));
					break;
				case "shubao01":
					OnShowBagBgWindow ();
					break;
				case "zuozi02":
					OnShowBetWindow ();
					break;
				case "zuozi01":
				case "gongzuotai01":
					OnShowEquipPolishWindow ();
					break;
				case "jiazi01":
					OnShowMaterialWindow ();
					break;
				case "wangge01":
					OnShowWeaponWindow ();
					break;
				case "qiangba":
					OnShowSkillWindow ();
					break;
				case "beizi01":
					OnShowFriendWindow ();
					break;
				case "daojuxiangzi":
					OnShowStrenWindow ();
					break;	
				case "yifugui01":
					OnShowTuJianWin ();
					break;	
				default:
					break;
			}
		}

		private void OpenWindow() {
			switch(_openId) {
			case 1:
				OnShowStrenWindow();
				break;
			case 2:
				OnShowBagBgWindow();
				break;
			case 3:
				OnShowWeaponWindow();
				break;
			}
		}

		/// <summary>
		/// Lets other code register a window it opened, so it is handled like this scene's own
		/// windows: taps blocked, camera paused, close hooked.
		/// </summary>
		public void SetFullScreenWindow(Transform win) {
			winTran = win;
			HideBack ();
		}

		private void HideBack() {
			HideBack (true);
		}

		/// <summary>
		/// Pauses camera control and assigns the window's show and close handlers with =, which
		/// replaces any handlers set earlier. Only calls with isFullScreen true pass the window to
		/// mainInfoWindow.SetWindowInfo; the world map, mail and daily check openers pass false.
		/// </summary>
		private void HideBack(bool isFullScreen) {
			if (winTran != null) {
				mHomeCameraControll.enabled = false;
				// The BaseWindow is taken from the WindowType component, not from
				// GetComponent<BaseWindow>.
				baseWindow = winTran.GetComponent<WindowType> ().windowType;
				baseWindow.OnCloseEvent = OnWinCloseEvent;
				baseWindow.OnShowEvent = OnWinShowEvent;
				if(isFullScreen) {
					mainInfoWindow.SetWindowInfo (baseWindow);
				}
			}
		}

		private void OnWinShowEvent() {
		}

		/// <summary>
		/// Reverses HideBack: refreshes notices, re-enables the camera, removes the window through
		/// DelWinWin and clears winTran so taps work again. Lock titles are refreshed only when no
		/// unlock effect is showing; OnFunctionOpenEffectEnd also refreshes them.
		/// </summary>
		private void OnWinCloseEvent() {
			SetNotice ();
			mHomeCameraControll.enabled = true;
			if (winTran != null) {
				DelWinWin (winTran.gameObject);
			}
			winTran = null;
			if(!OpenFunctionManager.Instance.ShowFunctionOpenEffect()) {
				SetFunctionOpen();
			}
		}

		/// <summary>
		/// Calls the camera script's OnEnable method directly, runs the tutorial check, then
		/// refreshes lock titles.
		/// </summary>
		public void OnFunctionOpenEffectEnd() {
			mHomeCameraControll.OnEnable();
			CheckNewStep();
            SetFunctionOpen();
		}

		public void ShowMainInfoWindow(bool isShow) {
			if (isShow) {
				// Raised to the front first, so it draws above the other panels once it is active.
				NGUITools.BringForward(mainInfoWindow.gameObject);
			}
			mainInfoWindow.gameObject.SetActive (isShow);
		}

		/// <summary>
		/// Looks up the lock entry by id. When it is closed, shows OPEN_LEVEL with '#' replaced by
		/// the required level and returns false. The id must have an entry, since fvo is used
		/// without a null check.
		/// </summary>
		private bool CheckCanOpen(int id) {
			FuncitonLockVO fvo = OpenFunctionManager.Instance.GetFuncitonLockVO(id);
			if(fvo.isOpen == false) {
				string text = LanguageManager.Instance.GetValueByKey("OPEN_LEVEL");
				text = text.Replace("#", fvo.level.ToString());
				AlertMessageTip(text);
				return false;
			}
			return true;
		}

		public void OnShowWorldMap() {
			if(CheckCanOpen(3) == false) {
				return;
			}
			winTran = ShowWindow ("WorldMap").transform;
			// Passes false, so mainInfoWindow.SetWindowInfo is skipped for the map.
			HideBack (false);
		}

		public void OnShowStrenWindow() {
			if(CheckCanOpen(17) == false) {
				return;
			}
			winTran = ShowWindow ("SelEquipStrenWindow").transform;
			HideBack ();
		}

		public void OnShowBagBgWindow() {
			OnShowBagBgWindow(0);
		}

		/// <summary>
		/// type is stored as the BagWindow's beginShowType; the parameterless overload passes 0.
		/// </summary>
		public void OnShowBagBgWindow(int type) {
			if(CheckCanOpen(16) == false) {
				return;
			}
			winTran = ShowWindow ("BagBgWindow").transform;
			BagWindow bagWin = winTran.GetComponent<BagWindow>();
			bagWin.beginShowType = type;
			HideBack ();
		}

		public void OnShowBetWindow() {
			if(CheckCanOpen(4) == false) {
				return;
			}
			winTran = ShowWindow ("BetWindow").transform;
			HideBack ();
		}

		public void OnShowEquipPolishWindow() {
			if(CheckCanOpen(2) == false) {
				return;
			}
			winTran = ShowWindow ("EquipPolishWindow").transform;
			HideBack ();
		}

		public void OnShowMaterialWindow() {
			if(CheckCanOpen(8) == false) {
				return;
			}
			winTran = ShowWindow ("MaterialWindow").transform;
			HideBack ();
		}

		public void OnShowWeaponWindow() {
			if(CheckCanOpen(1) == false) {
				return;
			}
			winTran = ShowWindow ("WeaponWindow").transform;
			HideBack ();
		}

		public void OnShowSkillWindow() {
			if(CheckCanOpen(5) == false) {
				return;
			}
			winTran = ShowWindow ("SkillWindow").transform;
			HideBack ();
		}

		public void OnShowFriendWindow() {
			if(CheckCanOpen(7) == false) {
				return;
			}
			winTran = ShowWindow ("FriendWindow").transform;
			HideBack ();
		}

		private void OnShowChatWin() {
			winTran = ShowWindow("ChatWindow").transform;
			HideBack();
		}

		public void OnShowSkopWin() {
			OnShowSkopWin(0);
		}

		/// <summary>
		/// Returns early when a "ShopWindow" entry in _winDic is active in the hierarchy, so a
		/// repeated request neither reopens it nor changes its startIndex.
		/// </summary>
		public void OnShowSkopWin(int startIndex) {
			string key;
			GameObject win;
			for(Dictionary<string, GameObject>.KeyCollection.Enumerator enu = _winDic.Keys.GetEnumerator();enu.MoveNext();) {
				key = enu.Current;
				win = _winDic[key];
				if(win != null && win.transform != null && win.activeInHierarchy == true) {
					if(key == "ShopWindow") {
						return;
					}
				}
			}
			winTran = ShowWindow("ShopWindow").transform;
			winTran.GetComponent<ShopWindow>().startIndex = startIndex;
			HideBack();
		}

		/// <summary>
		/// This opener and the remaining window openers below call no CheckCanOpen, unlike the prop
		/// openers above.
		/// </summary>
		public void OnShowChongZhiWin() {
			winTran = ShowWindow("CashShopWindow").transform;
			HideBack();
		}

		private void OnShowArenaWin() {
			winTran = ShowWindow("ArenaWindow").transform;
			HideBack();
		}

		private void OnShowChallengeWin() {
			winTran = ShowWindow("ChallengeWindow").transform;
			HideBack();
		}

		private void OnShowMailWin() {
			winTran = ShowWindow("MailWindow").transform;
			HideBack(false);
		}

		private void OnShowDialyCheckWin() {
			winTran = ShowWindow("DialyCheckWindow").transform;
			HideBack(false);
		}

		/// <summary>
		/// Opens the same window as OnShowFriendWindow but without the lock check for id 7; this
		/// one is wired to the info window's friend button.
		/// </summary>
		private void OnShowFriendWin() {
			winTran = ShowWindow("FriendWindow").transform;
			HideBack();
		}

		public void OnShowTaskWin() {
			winTran = ShowWindow("TaskWindow").transform;
			HideBack();
		}

		public void OnShowTuJianWin() {
			winTran = ShowWindow("TuJianWindow").transform;
			HideBack();
		}

		/// <summary>
		/// Sets neither winTran nor HideBack, so this window does not block prop taps.
		/// </summary>
		public void OnShowVIPWin() {			
			ShowWindow("VipWindow");
		}

		public void OnShowVIPDailyCheckWin() {
			if(DialyCheckManager.Instance.CheckShowDialyCheckWin()) {
				OnShowDialyCheckWin();
			}
		}

		/// <summary>
		/// Non-VIP players get the VIP window first, with the daily check chained to its close. VIP
		/// players go straight to the daily check. In both cases the daily check opens only if
		/// CheckShowDialyCheckWin returns true.
		/// </summary>
		public void OnShowVIP() {
			if(RoleManager.Instance.roleBaseInfo.isVip == false) {
				ShowWindow("VipWindow").GetComponent<VipWindow>().OnCloseEvent += OnShowVIPDailyCheckWin;
			} else if(DialyCheckManager.Instance.CheckShowDialyCheckWin()) {
				OnShowDialyCheckWin();
			}
		}

		//移动到建筑
		public GameObject MoveTo(string name)
		{
			// Moves the camera rig to the named object's x, clamped to [minX, maxX]; e.g. with a
			// range of -5 to 20, an object at x 30 puts the rig at 20. Setting both the target and
			// the transform moves it at once, and the object is returned.
			GameObject tobj = GameObject.Find(name);
			Vector3 v = mHomeCameraControll.transform.position;
			v.x = tobj.transform.position.x;
			if(v.x > mHomeCameraControll.maxX) {
				v.x = mHomeCameraControll.maxX;
			} else if(v.x < mHomeCameraControll.minX) {
				v.x = mHomeCameraControll.minX;
			}
			mHomeCameraControll.targetPosition = v;
			mHomeCameraControll.transform.position = v;
			return tobj;
		}

		/// <summary>
		/// Unsubscribes the static gesture events and destroys the titles, which were created under
		/// HUDRoot rather than under the props.
		/// </summary>
		public override void Dispose() {
			FingerGestures.OnFingerDown -= OnFingerDown;
			FingerGestures.OnFingerUp -= OnFingerUp;
			FingerGestures.OnFingerMoveBegin -= OnFingerMoveBegin;
			foreach (HomeObjectTitle ht in titleList.Values) {
				if (ht != null && ht.transform != null) {
					GameObject.Destroy (ht.gameObject);
				}
			}
			base.Dispose ();
		}

		public override void OnPlayerLevelUp(int oldLevel, int newLevel) {
			// Shows the level-up window with the old and new levels and an empty extra string.
			PlayerLevelUpWin winobj = ShowWindow("PlayerLevelUpWin").GetComponent<PlayerLevelUpWin>();
			winobj.ShowData(oldLevel, newLevel, string.Empty);
		}

		public override void CheckBuyCash() {
			// Both buy checks hand fixed arguments to ShopManager.ShowLiBaoWin.
			ShopManager.Instance.ShowLiBaoWin(4, "ZuanShiLiBao");
		}

		public override void CheckBuyGold() {
			ShopManager.Instance.ShowLiBaoWin(3, "JinBiLiBao");
		}
	}
}
