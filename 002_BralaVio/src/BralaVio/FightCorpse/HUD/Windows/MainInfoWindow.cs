/*
 * Shows a top HUD bar with the player's avatar, name, level, experience, VIP state and a row of
 * resource slots, and acts as a header and back stack for full-screen child windows. SetWindowInfo
 * pushes a window onto winList and OnBack pops it. After each change SetTitleInfo hides all slots
 * and reruns OnMainRoleInfoUpdate to refill them from the current window's title list, and
 * SetBGPosition switches between the home layout and the sub-window layout. OnStart registers a
 * timer that runs EnergyRestoreTime, which adds energy from elapsed time and redraws the energy
 * slot through ShowEnergyNum. OnClose stops that timer and unsubscribes from role updates.
 */
using UnityEngine;
using System.Collections.Generic;

using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Arena;
using BrateLix.Common;
using Welrinex.GameBase.SDK;
using BrateLix.Scene.Map;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene;
using BralaVio.FightCorpse.Scene;
using BrateLix.Scene.Shop;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class MainInfoWindow : BaseWindow
	{

		public delegate void OnShowHomwWinDelegate();

		/// <summary>
		/// Slot objects filled in order of the active title list. Each needs "btnAdd" and
		/// "labValue" children and a UISprite, and a ValueItem for change effects; titles beyond
		/// the array length are ignored.
		/// </summary>
		public GameObject[] ValueArr;

		public UILabel labName;
		public UILabel labLevel;
		public UILabel labTtile;
		public UIAnchor anchor;

		public GameObject playerInfo;
		public GameObject windInfo;

		public UIStretch bg1;
		public GameObject btnBack;
		public GameObject btnSetting;

		public Transform valueInfo;

		public UITexture tetAvatar;
		public UISprite spVip;
	
		/// <summary>
		/// Stack of full-screen windows opened through SetWindowInfo; the last entry is the one on
		/// top and matches curWindow.
		/// </summary>
		List<BaseWindow> winList = new List<BaseWindow>();
		
		/// <summary>
		/// Index of the slot showing energy, or -1 when the current title list has no Power entry;
		/// ShowEnergyNum writes nothing while it is -1.
		/// </summary>
		private int powerValueIndex = -1;

		private BaseWindow curWindow;
		/// <summary>
		/// When true, the next fill skips the change effect, because the labels may still hold
		/// values left from a different slot type.
		/// </summary>
		private bool isfirst = true;
        public UISlider expSlider; 
        private int tiredTimeId = 0;
        /// <summary>
        /// Time when the next energy point is due; ShowEnergyNum formats the countdown from it.
        /// </summary>
        private System.DateTime tiredTime;
        /// <summary>
        /// Start of the current countdown; EnergyRestoreTime measures elapsed seconds from here.
        /// </summary>
        private System.DateTime beginTime;

        private Vector2 borderPadding1 = new Vector2(250, 0);
        private Vector2 borderPadding2 = new Vector2(100,0);
		private Transform cashShopWindow;

		override public void Initialize ()
		{       
            base.Initialize();
			//用户信息
			RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent+=new OnMainRoleInfoUpdateDelegateEvent(OnMainRoleInfoUpdate);
            tetAvatar.mainTexture = ResourcesManager.Instance.LoadPlayerAvatar("avatar" + RoleManager.Instance.roleBaseInfo.sex);
            if (RoleManager.Instance.roleBaseInfo.isVip)
            {
                spVip.spriteName = "vipwd04";
            }
            else
            {
                spVip.spriteName = "vipwd05";
            }


			//绑定事件
			btnBack.AddComponent<UIEventListener>().onClick	=	OnBack;
			btnSetting.AddComponent<UIEventListener>().onClick	=	OnShowSetting;
			playerInfo.AddComponent<UIEventListener>().onClick	=	OnClickAvatar;

			SetBGPosition();
			// Each add button gets a listener now so that OnMainRoleInfoUpdate can later fetch it
			// with GetComponent and assign onClick; without it that lookup would return null.
			foreach(GameObject go in ValueArr)
			{
				GameObject btnAdd = go.transform.FindChild("btnAdd").gameObject;
				btnAdd.AddComponent<UIEventListener>();
			}
		}
		 
        public override void OnStart()
		{
			base.OnStart();
			// Runs before ShowEnergyNum so powerValueIndex is already set for the current title
			// list.
			SetTitleInfo(curWindow);

            ShowEnergyNum();

            // The timer is only registered here; it is started below just when energy is under the
            // maximum.
            tiredTimeId = TimerManager.Instance.Add(new TimerEvent(EnergyRestoreTime), 1, false);
            if (RoleManager.Instance.roleBaseInfo.energy < RoleManager.Instance.roleBaseInfo.max_energy)
            {
                // energy_time is treated as seconds left until the next point.
                tiredTime = System.DateTime.Now.AddSeconds(RoleManager.Instance.roleBaseInfo.energy_time);
                beginTime = System.DateTime.Now;
                TimerManager.Instance.Start(tiredTimeId);
 				ShowEnergyNum();
            }

            ShowOnTop();
        }
		
		private void OnMainRoleInfoUpdate()
        {

			GameObject go = null;
			GameObject btn = null;
            int i = 0;
            UILabel lab;
            UISprite sr = null;

			// Uses the top child window's titles when one is open, otherwise this window's own
			// list.
			List<TitleType> list = mTitleInfo;
			if (curWindow != null )
			{
				list = curWindow.mTitleInfo;
			}

            // Reset so a list without a Power entry leaves the energy slot unwritten.
            powerValueIndex = -1;
			foreach(TitleType t in list)
			{
				if (i < ValueArr.Length)
				{
					go = ValueArr[i];
					btn = go.transform.FindChild("btnAdd").gameObject;
                    
					sr = go.GetComponent<UISprite>();
					// The shared rule for the add button; some cases below override it, such as
					// ArenaScore forcing it on and Love, Hounor and FriendNum forcing it off.
					if (curWindow != null && curWindow.disableMainButton)
					{
						 btn.SetActive(false);
					}
					else
					{
						btn.SetActive(true);
					}

					go.SetActive(true);

                    lab = go.transform.FindChild("labValue").GetComponent<UILabel>();
                  
                    lab.fontSize = 20;
                    int num = 0;
					switch(t)
		            {
				        case TitleType.None:
				            go.SetActive(false);
				            break;
				        case TitleType.Gold:
                            sr.spriteName = "gold";

                            // The delta is taken from the label's previous text. For example,
                            // label "120" and gold now 150 gives num 30. Text that does not parse,
                            // such as "3/5", leaves num at 0, so no effect plays.
                            if (IsNumberic(lab.text))
                            {
                                num = int.Parse(lab.text);
                                num = RoleManager.Instance.roleBaseInfo.gold - num;
                            }
                            	lab.text = RoleManager.Instance.roleBaseInfo.gold.ToString();
                            	btn.GetComponent<UIEventListener>().onClick = OnShowBuyGold;
                            	sr.width = 48;
							sr.height = 45;
							
				            break;
				        case TitleType.Cash:
                            sr.spriteName = "cash";

                            if(IsNumberic(lab.text))
                            {
                                num = int.Parse(lab.text);
                                num = RoleManager.Instance.roleBaseInfo.cash - num;
                            }
                            lab.text = RoleManager.Instance.roleBaseInfo.cash.ToString();
                            btn.GetComponent<UIEventListener>().onClick = OnClickAddCash;
                            sr.width = 45;
                            sr.height = 40;
				            break;
				        case TitleType.Power:
                            sr.spriteName = "energy";
                            sr.width = 45;
                            sr.height = 45;
                            powerValueIndex = i;
                            // Energy text is built by ShowEnergyNum instead of here, so it carries
                            // the countdown.
                            ShowEnergyNum();
							btn.GetComponent<UIEventListener>().onClick = OnShowSkopWin;
				            break;
				        case TitleType.Love:
						    sr.spriteName = "love";

                            if (IsNumberic(lab.text))
                            {
                                num = int.Parse(lab.text);
                                num = RoleManager.Instance.roleBaseInfo.love - num;
                            }
                            lab.text = RoleManager.Instance.roleBaseInfo.love.ToString();
                            btn.SetActive(false);
                            sr.width = 45;
                            sr.height = 45;
				            break;
						case TitleType.ArenaScore:
						    sr.spriteName = "arenaicon01";
							// Shown as challenges used over the maximum, such as "2/5".
							lab.text = ArenaManager.Instance.challenge_num.ToString() + "/" + RoleManager.Instance.roleBaseInfo.arena_max_num.ToString();
						    btn.SetActive(true);
							btn.GetComponent<UIEventListener>().onClick = OnShowSkopWin;
                            sr.width = 45;
                            sr.height = 40;
						    break;
				        case TitleType.Hounor:
                            sr.width = 45;
                            sr.height = 45;
                            sr.spriteName = "honour";
                            if (IsNumberic(lab.text))
                            {
                                num = int.Parse(lab.text);
                                num = RoleManager.Instance.roleBaseInfo.honour - num;
                            }
                            lab.text = RoleManager.Instance.roleBaseInfo.honour.ToString();
                            btn.SetActive(false);
				            break;
						case TitleType.FriendNum:
						    sr.spriteName = "frisx01";
						    // Friend count over a fixed limit of 50.
						    lab.text = BrateLix.Scene.Friend.FriendManager.Instance.friendList.Values.Count + "/50";
						    btn.SetActive(false);
							break;
		            }

                    // A change effect plays only for a real difference after the first fill
                    // following SetTitleInfo.
                    if (num != 0 && !isfirst)
                    {
                        ValueItem vi = go.GetComponent<ValueItem>();
                        vi.ValueChangeEffct(num);
                    }

					i ++;
				}
			}
            isfirst = false;
			labName.text = RoleManager.Instance.roleBaseInfo.name;
			labLevel.text = "Lv" + RoleManager.Instance.roleBaseInfo.level.ToString();
			// Both values are cast to float so the slider gets a 0..1 fraction, not an integer
			// quotient.
			expSlider.value = (float)RoleManager.Instance.roleBaseInfo.exp/(float)RoleManager.Instance.roleBaseInfo.maxExp;

			if (RoleManager.Instance.roleBaseInfo.isVip)
			{
			    spVip.spriteName = "vipwd04";
			}
			else
			{
			    spVip.spriteName = "vipwd05";
			}
        } 

        /// <summary>
        /// Returns false whenever Convert.ToInt32 throws, for example on "12/50" or on a value too
        /// large for an int.
        /// </summary>
        private bool IsNumberic(string oText)
        {
            try
            {
                System.Convert.ToInt32(oText);
                return true;
            }
            catch
            {
                return false;
            }
        }


        //显示体力
        void ShowEnergyNum()
        {
            string energyTime = string.Empty;
            if (RoleManager.Instance.roleBaseInfo.energy < RoleManager.Instance.roleBaseInfo.max_energy)
            {
                // The countdown is appended in NGUI color markup only while energy is below the
                // maximum.
                energyTime = " [33ff00]" + TimerUtils.GetIntervalTime(tiredTime, false, true, true) + "[-]";
            }
            if (this.powerValueIndex > -1)
            {
                // Final text looks like "30/100" followed by the colored countdown.
                energyTime = RoleManager.Instance.roleBaseInfo.energy.ToString() + "/" + RoleManager.Instance.roleBaseInfo.max_energy.ToString() + energyTime;

                this.SetValue(this.powerValueIndex, energyTime);
                if (energyTime != string.Empty)
                {
                    GameObject go = ValueArr[this.powerValueIndex];
                    UILabel lab = go.transform.FindChild("labValue").GetComponent<UILabel>();
                    lab.fontSize = 20;
                }

            }
        }

        //体力恢复时间
        void EnergyRestoreTime()
        {
            // Adds energy based on how far the clock has passed the due time. With energy_time
            // 100, 130 seconds since beginTime, and an interval of 300 seconds (EnergyTime() *
            // 60): num is 30, one point is added, 30 % 300 leaves 30, and 30 / 300 adds 0 more.
            // The next energy_time is then 270.
            if (RoleManager.Instance.roleBaseInfo.energy < RoleManager.Instance.roleBaseInfo.max_energy)
            {
                System.DateTime temp = System.DateTime.Now;
                int num = (int)temp.Subtract(beginTime).TotalSeconds;
                num = num - RoleManager.Instance.roleBaseInfo.energy_time;
                if (num > 0)
                {
                    RoleManager.Instance.roleBaseInfo.energy += 1;
                    int time = num % (MapManager.Instance.EnergyTime() * 60);
                    // The division is between ints, so this counts whole extra intervals already
                    // passed.
                    num = Mathf.CeilToInt(num / (MapManager.Instance.EnergyTime() * 60));
                    RoleManager.Instance.roleBaseInfo.energy += num;
                    if (RoleManager.Instance.roleBaseInfo.energy < RoleManager.Instance.roleBaseInfo.max_energy)
                    {
                        // The countdown restarts from the leftover part of the current interval.
                        RoleManager.Instance.roleBaseInfo.energy_time = MapManager.Instance.EnergyTime() * 60 - time;
                        tiredTime = System.DateTime.Now.AddSeconds(RoleManager.Instance.roleBaseInfo.energy_time);
                        beginTime = System.DateTime.Now;
                    }
                    else
                    {
                        // Clamps energy to the maximum and stops the timer once energy is full.
                        RoleManager.Instance.roleBaseInfo.energy = RoleManager.Instance.roleBaseInfo.max_energy;
                        RoleManager.Instance.roleBaseInfo.energy_time = 0;
                        
                        TimerManager.Instance.Stop(tiredTimeId);
                    } 
                }
                ShowEnergyNum();
            }
            else
            {
                // Energy already full, so the timer is stopped with no change.
                TimerManager.Instance.Stop(tiredTimeId);
            }

        }


		override public void OnClose(GameObject button)
		{
            // The timer must be stopped and the handler removed so neither runs against a closed
            // window.
            TimerManager.Instance.Stop(tiredTimeId);
			RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent-=new OnMainRoleInfoUpdateDelegateEvent(OnMainRoleInfoUpdate);
			winList.Clear();
			base.OnClose(button);
		}

		//返回按钮按下。
		private	void OnBack(GameObject button)
		{
			// Closes and drops the top window, then shows the next one or falls back to the home
			// layout when the stack is empty.
			if (winList.Count > 0)
			{
				winList[winList.Count - 1].Close();
				winList.RemoveAt(winList.Count - 1);
			}
			
			if(winList.Count > 0)
			{
				curWindow = winList[winList.Count - 1];
				curWindow.OnFront();
			}
			else
			{
				curWindow = null;
			}
			SetTitleInfo(curWindow);

			SetBGPosition(); 
		}

		public void SetWindowInfo (BaseWindow win)
		{
			// The window being covered is told before the new one is pushed.
			if (curWindow != null)
				curWindow.OnBack();

			win.isFullWin = true;
			winList.Add(win);
			NGUITools.BringForward(gameObject);
			curWindow = win;
			// The title is a localized string looked up by the window's GameObject name.
			win.mTitle = LanguageManager.Instance.GetValueByKey(win.name);
			SetTitleInfo(win);
			SetBGPosition();

            if (win != null)
            {
                win.OnFront();
                // The order matters: bringing the window forward and then this bar keeps the bar
                // drawn above it.
                NGUITools.BringForward(win.gameObject);
                NGUITools.BringForward(this.gameObject);
            }
		}
		
		private void SetBGPosition()
		{
			// Home layout shows the avatar and settings, anchors top-left, and uses a fixed
			// 605-wide background with stretching off. Sub-window layout shows the title panel,
			// anchors top-right, and turns stretching on.
			if(winList.Count < 1)
			{
				windInfo.SetActive(false);
				playerInfo.SetActive(true);
			    btnSetting.SetActive(true);
			    bg1.borderPadding = borderPadding1;
			    anchor.side = UIAnchor.Side.TopLeft;
                bg1.GetComponent<UISprite>().width = 605;
                bg1.enabled = false;
                bg1.transform.localPosition = new Vector3(860, 0, 0);
			    valueInfo.localPosition = new Vector3(245, 0, 0);
			}
			else
			{
				windInfo.SetActive(true);
				playerInfo.SetActive(false);
			    btnSetting.SetActive(false);
			    bg1.transform.localPosition = new Vector3(0, 0, 0);
			    valueInfo.localPosition = new Vector3(-570, 0, 0);
			    anchor.side = UIAnchor.Side.TopRight;
			    bg1.borderPadding = borderPadding2;
                bg1.enabled = true;
			}
		}
		
		public void SetTitleInfo(BaseWindow win)
		{
			// Refilled slots may change type, so their first values must not trigger change
			// effects.
			isfirst = true;
			if (win != null)
			{
				labTtile.text = win.mTitle;
				NGUITools.BringForward(win.gameObject);
				NGUITools.BringForward(this.gameObject);
			}
			// Every slot is hidden first; OnMainRoleInfoUpdate reactivates only those it fills, so
			// unused slots stay hidden.
			foreach(GameObject go in ValueArr)
			{
				go.SetActive(false);
			}
						
			OnMainRoleInfoUpdate();
		}
		
		public void SetValue(int index, string value)
		{
			// Out-of-range indexes, including -1, are ignored.
			if (index > -1 && index < ValueArr.Length)
			{
				GameObject go = ValueArr[index];
                UILabel lab = go.transform.FindChild("labValue").GetComponent<UILabel>();
                lab.text = value;
			}
		}
		
		//点击头像后出现的事件
		private void OnClickAvatar(GameObject button)
		{
			// Requires the current scene to be a HomeScene; otherwise the cast throws
			// InvalidCastException.
			HomeScene homeScene = (HomeScene)SceneManager.Instance.CurrentSence;
            homeScene.OnShowBagBgWindow(1);
		}
		
		private void OnShowSetting(GameObject button)
		{
			ShowWindow("SettingWindow"); 
		}

		/// <summary>
		/// 点击 重新充值 按钮
		/// </summary>
		/// <param name="button">Button.</param>
        public void OnClickAddCash (GameObject button)
        {
			HomeScene homeScene = (HomeScene)SceneManager.Instance.CurrentSence;
			homeScene.OnShowChongZhiWin();
        }
		
		private void OnShowSkopWin(GameObject button)
		{
			HomeScene homeScene = (HomeScene)SceneManager.Instance.CurrentSence;
			homeScene.OnShowSkopWin(1);
		}

        private void OnShowBuyGold(GameObject button)
        {
             // The gold purchase goes through ShopManager instead of HomeScene.
             ShopManager.Instance.ShowLiBaoWin(3, "JinBiLiBao");
        }
	}
}
