/*
 * Entry point of the game. OnInitialize sets the frame rate, the loading text, the HTTP server URL
 * and the weapon manager, then creates StartSence and calls its OnSceneLoaded directly. InitData
 * runs the DoInitData coroutine once; the coroutine loads each config and manager singleton one
 * frame apart, reports progress to SceneManager and fires OnDataInited when done, and later calls
 * fire the callback at once. Scene changes set CurentSence and CurentSenceId, then send the
 * LoadSence message. Logout returns to the start scene, and OnPayCallBack forwards a payment
 * result to the current scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.Global;
using BralaVio.FightCorpse.HUD.Buttons;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.Scene.OpenFunction;
using BralaVio.FightCorpse.Scene.Weapon;
using SDK.Utils;
using BralaVio.FightCorpse.VO.LiBao;
using BrateLix;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Map;
using BrateLix.Scene.Monster;
using BrateLix.Scene.Skill;
using BrateLix.Scene.Task;
using BrateLix.Scene.VO;

namespace BralaVio.FightCorpse.Main
{
    /// <summary>
    /// 游戏主体入口
    /// </summary>
    public class GameMain : MainManager
    {
        public override void OnInitialize()
        {
            // Caps rendering at 30 frames per second.
            Application.targetFrameRate = 30;

            HUDManager.Instance.LOADING_TEXT_DEFUALT = "正在加载...";

            // The BRALAVIO_SERVER_URL environment variable wins; when it is unset, the ?? operator
            // falls back to the built-in default address.
            NetworkEngine.HTTP_CMD_URL = System.Environment.GetEnvironmentVariable("BRALAVIO_SERVER_URL") ?? "http://game-server.example/";

            //初始化武器管理
            SceneManager.Instance.WeaponManager = new NWeaponManager();
            // WeaponManager is already in place when base.OnInitialize runs.
            base.OnInitialize();
            // The first scene is created here and OnSceneLoaded is called directly, without the
            // LoadSence message that later scene changes use.
            CurentSence = new StartSence(); //第一幕：开始幕
            SceneManager.Instance.CurrentSence = CurentSence;
            SceneManager.Instance.CurrentSence.OnSceneLoaded();


            Welrinex.GameBase.SDK.SoundGlobalManager.Instance.Start();


            // The audio listener is attached to the HUD camera's GameObject.
            AudioManager.Instance.SetAudioListener(HUDManager.mHUDCamera.gameObject);
        }

        /// <summary>
        /// 初始化数据,成功后响应NotifiGameMainComposeOneProgress事件，以及回调
        /// </summary>
        public override void InitData()
        {
            // _isInitData becomes true only at the end of DoInitData. Once it is set, later calls
            // skip loading and invoke OnDataInited right away if anyone has subscribed.
            if (!this._isInitData)
            {
                base.StartCoroutine(this.DoInitData());
            }
            else if (this.OnDataInited != null)
            {
                this.OnDataInited();
            }
        }

        /// <summary>
        /// Each yield return 0 waits one frame, which spreads the loading over many frames so the
        /// loading screen can redraw. Progress is reported as 0, 10, 50 and finally 100 before the
        /// callback.
        /// </summary>
        public IEnumerator DoInitData()
        {
            SceneManager.Instance.LoadingSenceProgres(LanguageManager.Instance.GetValueByKey("InitData"),0);
            yield return 0;

            SceneManager.Instance.LoadingSenceProgres(LanguageManager.Instance.GetValueByKey("InitData"), 10);
            GoodsListManage.Instance.InitData();

            SceneManager.Instance.LoadingSenceProgres(LanguageManager.Instance.GetValueByKey("InitData"), 50);
            yield return 0;

            WordFilter.Instance.InitData();
            yield return 0;

            ActHitManager.Instance.InitData();
            yield return 0;

            DropManager.Instance.InitData();
            yield return 0;

            EquipManager.Instance.InitData();
            yield return 0;

            SociatyManager.Instance.InitData();
            yield return 0;

            BuffEffectManager.Instance.InitData();
            yield return 0;

            BetGoodsConfig.Instance.InitData();
            yield return 0;

            RoleBasicConfig.Instance.InitData();
            yield return 0;
            
            Coefficient.Instance.InitData();
            yield return 0;

            OpenFunctionManager.Instance.InitData();
            yield return 0;

            MapManager.Instance.InitData();
            yield return 0;

            SkillManager.Instance.InitData();
            yield return 0;

            NewStepManager.Instance.InitData();
            yield return 0;

            TaskManager.Instance.InitData();
            yield return 0;

            MonsterManager.Instance.InitData();
            yield return 0;

			SoundsManager.Instance.InitData();
			yield return 0;

            Type2SkillIdManager.Instance.InitData();
            yield return 0;

            DialyCheckManager.Instance.InitData();
            yield return 0;

            // Shop data is the last step, and progress is set to 100 right after it.
            BrateLix.Scene.Shop.ShopManager.Instance.InitData();
            SceneManager.Instance.LoadingSenceProgres(LanguageManager.Instance.GetValueByKey("InitData"), 100);
            yield return 0;

            // OnDataInited fires before _isInitData is set to true.
            if (this.OnDataInited != null)
            {
                this.OnDataInited();
            }
            this._isInitData = true;
            yield return 1;
        }

        /// <summary>
        /// Registers the create-role scene info (id 100002, resource "createrole") in senceDic if
        /// it is missing, makes it the current scene info, and loads CreateRoleScene through the
        /// LoadSence message.
        /// </summary>
        public override void ShowCreateRoleScene()
        {
            SceneInfoVo vo = null;
	        int senceId = 100002;
	        vo = new SceneInfoVo();
	        vo.id = senceId;
	        vo.resId = "createrole";
	        // The ContainsKey check keeps repeated calls from adding the same id twice.
	        if (!SceneManager.Instance.senceDic.ContainsKey(vo.id))
	        {
		        SceneManager.Instance.senceDic.Add(vo.id, vo);
	        }

            CurentSence = new CreateRoleScene();
            SceneManager.Instance.CurSceneInfoVo = vo;
            CurentSenceId = senceId;

            // Unity's SendMessage calls the method named LoadSence on this GameObject's
            // components, so CurentSence and CurentSenceId must be set before it.
            base.SendMessage("LoadSence");
        }

        /// <summary>
        /// 加载场景
        /// </summary>
        /// <param name="senceId"></param>
        public override void OnEntedSence(int senceId,int type)
        {

            // type picks the scene class: -1 start, 0 home, 2 arena, 3 challenge. Every other
            // value, such as 1, loads NGameSence.
            switch (type)
            {
                case -1:
                    CurentSence = new StartSence(); //第一幕：开始幕
                    break;
                case 0:
                    CurentSence = new HomeScene(); //第二幕：主场景（住宅）
                    break;
                case 2:
                    CurentSence = new ArenaScene(); //竞技场
                    break;
                case 3:
                    CurentSence = new ChallengeScene();//演武场
                    break;
                default:
                    CurentSence = new NGameSence(); //副本场景
                    break;

            }
            CurentSenceId = senceId;
            base.SendMessage("LoadSence");
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            //android返回键处理
            if (Application.platform == RuntimePlatform.Android)
            {
                // On Android the back button arrives as KeyCode.Escape. GameUtils is initialized
                // and then asked to exit.
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    GameUtils.Instance.Init();

                    GameUtils.Instance.OnExit();
                }
            }
        }

        /// <summary>
        /// Replaces the current scene info with a new one whose resource is "login", then enters
        /// scene id 0 with type -1, which creates StartSence.
        /// </summary>
        public override void Logout()
        {
            SceneManager.Instance.CurSceneInfoVo = new SceneInfoVo();
            SceneManager.Instance.CurSceneInfoVo.resId = "login";
            OnEntedSence(0, -1);
        }

        public void OnPayCallBack(string result)
        {
            Debug.Log("result:" + result);
            // result must be an integer string, because int.Parse throws FormatException on
            // anything else. The parsed number is what the current scene's OnPayCallBack receives.
            SceneManager.Instance.CurrentSence.OnPayCallBack(int.Parse(result));
        }
    }
}
