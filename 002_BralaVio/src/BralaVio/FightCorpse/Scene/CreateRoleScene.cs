/*
 * Runs the role creation screen. On load it finds two selectable tanks, hides their selection
 * marks and opens CreateRoleWindow, wiring its delegates to the door sound, the start of creation,
 * sending the create request and the camera fade. Update polls clicks 2.8 seconds after load while
 * canSelRole is true, and a click on a tank selects it and tells the window 1 or 2. Creation sends
 * command 10003: a non-empty infoMsg in the reply restores selection, and otherwise login command
 * 10000 is sent and a player-info reply enters the home scene. maskDark is a GUITexture faded to
 * black during creation and faded back on failure.
 */
namespace BralaVio.FightCorpse.Scene{
	using UnityEngine;

	using BrateLix.Resources;
	using BrateLix.Scene;
	using BrateLix.Scene.VO;
	using BrateLix.Scene.VO.map;
	using BrateLix.Scene.Map;
	using BrateLix.Net;
	using BrateLix.Net.Command;
	using BrateLix.Scene.Characters;
	using BrateLix.LocalData;
	using BrateLix.HUD;

	using BralaVio.FightCorpse.Audio;
	using BralaVio.FightCorpse.HUD.Windows;
	using BralaVio.FightCorpse.Configs;
	using BralaVio.FightCorpse.Scene.OpenFunction;
	using BralaVio.FightCorpse.VO.Role;

	/// <summary>
	/// 创建用户模块
	/// </summary>
	public class CreateRoleScene : GameScene
	{
		public CreateRoleScene() : base(){}
		private CreateRoleWindow createRoleWindow;
		/// <summary>
		/// Set in OnSceneLoaded; Update ignores clicks until 2.8 seconds after it.
		/// </summary>
		private float startTime;
		private GameObject sysshuigang;
		private GameObject sysshuigang2;
		/// <summary>
		/// The tank currently selected, or null. CheckClick resets the old one before choosing a
		/// new one, and OnBeginCreateRole relies on it being set.
		/// </summary>
		private GameObject selObject;

		private GameObject door;
		private GameObject maskDark;
		public override void OnSceneLoaded(){
			base.OnSceneLoaded();
			door = GameObject.Find("sysmen/systongdao");
			sysshuigang = GameObject.Find("sysshuigang");
			// Puts the tanks in the map-system layer; CheckClick accepts main-camera hits only on
			// the layer named "mapsystem".
			NGUITools.SetLayer(sysshuigang, LayerType.LayerMapSystem);

			sysshuigang2 = GameObject.Find("sysshuigang2");
			NGUITools.SetLayer(sysshuigang2, LayerType.LayerMapSystem);

			(sysshuigang.transform.FindChild("shuigangXZ") as Transform).gameObject.SetActive(false);
			(sysshuigang2.transform.FindChild("shuigangXZ") as Transform).gameObject.SetActive(false);
			// The window triggers these callbacks; the scene does not call them itself, except
			// DoFadeCamera.
			createRoleWindow=ShowWindow("CreateRoleWindow").GetComponent<CreateRoleWindow>();
			createRoleWindow.OnOpenDoorDelegateEvent=new BeginCreateRoleDelegateEvent(OnOpenDoor);
			createRoleWindow.OnBeginCreateRoleDelegateEvent=new BeginCreateRoleDelegateEvent(OnBeginCreateRole);
			createRoleWindow.OnCreateRoleDelegateEvent=new CreateRoleDelegateEvent(OnSendCreateRole);
			createRoleWindow.OnFadeCameraDelegateEvent=new DelegateEvent(DoFadeCamera);
			
			startTime=Time.time;
			AudioManager.Instance.PlayEffect();
	
			AudioVO tPara = SoundsManager.Instance.GetAudioVoById(1013);
			AudioManager.Instance.PlaySound(tPara,HUDManager.mHUDCamera.gameObject);
			AudioManager.Instance.PlayBg();

			maskDark=new GameObject("MaskDark");
			// Placed at the screen centre at iTween's fade depth, with alpha 0 so it starts
			// transparent.
			maskDark.transform.position=new Vector3(0.5f,0.5f,iTween.Defaults.cameraFadeDepth);
			maskDark.AddComponent<GUITexture>();
			maskDark.guiTexture.texture=iTween.CameraTexture(Color.black);
			maskDark.guiTexture.color=new Color(0.5f,0.5f,0.5f,0);
			iTween.CameraFadeAdd();
			// Fades the view in from fully black over 0.3 seconds.
			iTween.CameraFadeFrom(1,.3f);
		}

		private void OnOpenDoor(){
			AudioVO tPara = SoundsManager.Instance.GetAudioVoById(1133);
			AudioManager.Instance.PlaySound(tPara,door);
		}

		/// <summary>
		/// Shows loading and asks the server to log in with the account key and the server serial
		/// number; the reply is routed to OnLoginCallBack.
		/// </summary>
		private void DoLogin() {
			ShowLoading(true);
			CCMD10000 cmd = new CCMD10000();
			cmd.accountkey = RoleManager.Instance.AccountInfo.accountkey;
			cmd.sn = RoleManager.Instance.currentServer.sn;
			SendDataToServer(10000, cmd);
		}
		
		public override void OnReceiveServerData(int cmd, BaseCommand data)
		{
			// Only replies 10003 and 10000 are handled; other command ids are ignored.
			switch (cmd){
				
			case 10003:
				OnCreateRoleCallBack(data as SCMD10003);
				break;
			case 10000:
				OnLoginCallBack(data as SCMD10000);
				break;			
			}
		}

		private void OnLoginCallBack(SCMD10000 data){
			// A reply without playerInfo leaves the scene unchanged.
			if (data.playerInfo != null) {
				//默认装备为新手装备
				RoleVO tVO = RoleBasicConfig.Instance.GetBasicRoleById(RoleManager.Instance.roleBaseInfo.career,RoleManager.Instance.roleBaseInfo.sex);
				RoleManager.Instance.defCloth = tVO.bodyUp.basicId;
				NetManager.Instance.RunHeartBeat(true);
				SceneManager.Instance.isLogin=true;
				//检查更新功能开启
				OpenFunctionManager.Instance.CheckNewFunctionOpen();
				SceneManager.Instance.EnterHomeScence();
			}
		}
		
		private void OnBeginCreateRole(){
			// Stores model value 1 for every city before creation starts.
			foreach(CityVO vo in MapManager.Instance.CityDic.Values)
				LocalDataManager.Instance.SaveFuBenModel(vo.id,1);
			// Blocks further tank clicks until a failed creation reply sets this back to true.
			canSelRole=false;
			(selObject.transform.FindChild("penqi") as Transform).gameObject.SetActive(true);
			(selObject.transform.FindChild("shuigangQD") as Transform).gameObject.SetActive(true);
			createRoleWindow.hideBarPanle();
			GameObject effect=(selObject.transform.FindChild("shuigangYD") as Transform).gameObject;
			Vector3 vet3=effect.transform.localPosition;
			vet3.y=-1.15f;
			// Sinks the selected tank's shuigangYD to y=-1.15 over the window's beginEffectTime.
			TweenPosition.Begin(effect,createRoleWindow.beginEffectTime,vet3);
			AudioVO tPara = SoundsManager.Instance.GetAudioVoById(1129);
			AudioManager.Instance.PlaySound(tPara,effect);
			tPara = SoundsManager.Instance.GetAudioVoById(1127);
			AudioManager.Instance.PlaySound(tPara,selObject);
			DoFadeCamera();
		}

		/// <summary>
		/// Sends the create request with the server serial number, account id and name, and the
		/// role's realm, career, sex, name, hair and face.
		/// </summary>
		private void OnSendCreateRole(BaseRoleVo roleInfo){
			CCMD10003 cmdData = new CCMD10003();
			cmdData.serverSN=RoleManager.Instance.currentServer.sn;
			cmdData.accid = RoleManager.Instance.AccountInfo.accId;
			cmdData.accname = RoleManager.Instance.AccountInfo.nickName;
			cmdData.realm = roleInfo.Realm;
			cmdData.career = roleInfo.Career;
			cmdData.sex = roleInfo.Sex;
			cmdData.nickName = roleInfo.Name;
			cmdData.hair=roleInfo.hair;
			cmdData.face=roleInfo.face;
			SendDataToServer(10003, cmdData);
		}
		
		private void DoFadeCamera(){
			// Fades maskDark to opaque black over the window's beginBlackTime.
			iTween.ColorTo(maskDark, Color.black, createRoleWindow.beginBlackTime);
		}
		
		private void OnCreateRoleCallBack(SCMD10003 data){
			// A non-empty infoMsg counts as failure: the mask fades back to transparent over 0.5
			// seconds, the bar returns, the tank rises to y=0 and selection is allowed again.
			if(data.infoMsg!=string.Empty){
				iTween.ColorTo(maskDark, new Color(0.5f,0.5f,0.5f,0f), 0.5f);
				createRoleWindow.ShowBarPanle();
				if(selObject!=null){
					GameObject effect=(selObject.transform.FindChild("shuigangYD") as Transform).gameObject;
					Vector3 vet3=effect.transform.localPosition;
					vet3.y=0f;
					TweenPosition.Begin(effect,0.5f,vet3);
				}
				canSelRole=true;
			}else{
				ShowLoading(false);
				SCMDRoleList roleData = new SCMDRoleList();
				roleData.a_roleId = data.a_roleId;
				roleData.b_status = data.b_status;
				roleData.c0_realm = data.c0_realm;
				roleData.c1_Career = data.c1_Career;
				roleData.d_sex = data.d_sex;
				roleData.e_level = data.e_level;
				roleData.f_name = data.f_name;
				// On success the new-user flag is set and the client logs in straight away.
				NetManager.Instance.isNewUser=true;
				DoLogin();
			}
		}

		private bool canSelRole=true;
		public override void Update ()
		{
			// Waits 2.8 seconds after load, and stays off while creation is in progress.
			if(canSelRole && (Time.time>startTime+2.8f)){
				CheckClick();
			}
		}
		
		protected void CheckClick(){
			Vector3 point = Vector3.zero;
			// A click is a single touch that ended or a left mouse release. A click exactly at
			// screen origin equals Vector3.zero and is treated as no click.
			if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				point = Input.GetTouch(0).position;
			}else if(Input.GetMouseButtonUp(0))
			    point = Input.mousePosition;
			else
				point=Vector3.zero;
			if (point != Vector3.zero)
			{
				// A click that hits the GUI layer through any camera other than the main one is
				// consumed, so pressing the UI does not also select a tank.
				foreach(Camera camera in Camera.allCameras){
					if(camera.transform!=Camera.main.transform){
						Ray ray = camera.ScreenPointToRay(point);
						LayerMask mask1 = 1 << LayerMask.NameToLayer("GUI");
						RaycastHit hit1;
						if (Physics.Raycast(ray, out hit1, Mathf.Infinity, mask1.value)){
							return;
						}
					}
				}
				Ray ray2 = Camera.main.ScreenPointToRay(point);
				LayerMask mask2 = 1 << LayerMask.NameToLayer("mapsystem");
                RaycastHit hit;
                if (Physics.Raycast(ray2, out hit, Mathf.Infinity, mask2.value)){
					// Returns the previous tank to its idle look: effects off, plain water on, and
					// shuigangYD snapped back to y=0.
					if(selObject!=null){
						GameObject effect=(selObject.transform.FindChild("shuigangYD") as Transform).gameObject;
						(selObject.transform.FindChild("penqi") as Transform).gameObject.SetActive(false);
						(selObject.transform.FindChild("shuigangQD") as Transform).gameObject.SetActive(false);
						(selObject.transform.FindChild("shuigangXZ") as Transform).gameObject.SetActive(false);
						(selObject.transform.FindChild("shuigangYD/shui") as Transform).gameObject.SetActive(true);
						(selObject.transform.FindChild("shuigangYD/shuixz") as Transform).gameObject.SetActive(false);
						Vector3 vet3=effect.transform.localPosition;
						vet3.y=0f;
						effect.transform.localPosition=vet3;
						selObject=null;
					}
					string name=hit.transform.name;
					// A hit on any other object leaves selObject null, and the sound below still
					// plays.
					switch(name){
						case "sysshuigang":
						(sysshuigang.transform.FindChild("shuigangXZ") as Transform).gameObject.SetActive(true);
						(sysshuigang.transform.FindChild("shuigangYD/shui") as Transform).gameObject.SetActive(false);
						(sysshuigang.transform.FindChild("shuigangYD/shuixz") as Transform).gameObject.SetActive(true);
						// The window is told tank 1 or tank 2.
						createRoleWindow.OnSelRole(1);
						selObject=hit.transform.gameObject;
						break;
						case "sysshuigang2":
						(sysshuigang2.transform.FindChild("shuigangXZ") as Transform).gameObject.SetActive(true);
						(sysshuigang2.transform.FindChild("shuigangYD/shui") as Transform).gameObject.SetActive(false);
						(sysshuigang2.transform.FindChild("shuigangYD/shuixz") as Transform).gameObject.SetActive(true);
						createRoleWindow.OnSelRole(2);
						selObject=hit.transform.gameObject;
						break;
					}
					AudioVO tPara = SoundsManager.Instance.GetAudioVoById(1127);
					AudioManager.Instance.PlaySound(tPara,selObject);
                }
			}
		}
	}
}
