/*
 * Unity MonoBehaviour that serves as the game's persistent root. Awake stores the component in a
 * static instance, keeps its GameObject across scene loads and attaches platform, pay and gift
 * components. Start initializes the resource, network and game managers in that order, and
 * OnDispose uninitializes them on quit or disconnect. Each frame it runs FrameRefreshManager, then
 * raises OnUpdateDelegateEvent. Fixed updates, focus changes and delayed calls are forwarded to
 * public delegate fields, which are skipped while null. InitData, ShowLoginScene and similar
 * virtual hooks are empty here.
 */
using UnityEngine;
using System;
using Welrinex.GameBase.SDK;
using BrateLix.LocalData;
using BrateLix.Net.Command;
using BrateLix.Net;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Common;
using SDK.Reference;
using BralaVio.FightCorpse.Platform;
using BralaVio.FightCorpse.Pay;

public class MainManager : MonoBehaviour {

	private static MainManager instance;
	private int curentSenceId;
	private GameState _gameState;
	private GameScene currentSence;
	public DelegateEvent OnUpdateDelegateEvent;
	public DelegateEvent OnFixedUpdateDelegateEvent;
	public DelegateEvent OnGameStartDelegateEvent;
	public DelegateEvent OnDataInited;
	public DelegateEvent OnDelayCallDelegateEvent;
	public DelegateEvent OnGameBackHomeDelegateEvent;
	public DelegateEvent OnGameComeBackDelegateEvent;
	public GAME_MODEL gameModel;
	protected bool _isInitData;

	/// <summary>
	/// The manager singletons are read when the component is constructed, before Awake, and kept
	/// for its lifetime.
	/// </summary>
	private readonly LocalDataManager dataBaseManager = LocalDataManager.Instance;
	private readonly NotificationCenter notificationCenter = NotificationCenter.Instance;
	private readonly NetManager networkManager = NetManager.Instance;
	private readonly ResourcesManager resourcesManager = ResourcesManager.Instance;
    private readonly GameManager _gameManager = GameManager.Instance;
	
	public MainManager() { }

	/// <summary>
	/// Set only in Awake, so it is null until a MainManager wakes, and a later MainManager replaces
	/// it.
	/// </summary>
	public static MainManager Instance{
	
		get{ return instance; }
	}

	public bool isInitData{

		get{ return _isInitData; }
		set{ _isInitData = value;}
	}

	

	public LocalDataManager DataBaseManager{
		
		get{ return this.dataBaseManager; }
	}

	public NetManager NetworkEngine{

		get{ return this.networkManager; }
	}

	public ResourcesManager ResourcesManager{

		get { return this.resourcesManager; }
	}

	public NotificationCenter NotificationCenter{

		get { return this.notificationCenter; }
	}

	public int CurentSenceId {
		get { return this.curentSenceId; }
		set { this.curentSenceId = value; }
	}

    public GameScene CurentSence
    {
        get { return this.currentSence; }
        set { this.currentSence = value; }
    }

	public GameState gameState{

		get { return _gameState; }
		set { _gameState = value; }
	}

	private void Awake()
	{
		// Keeps Update running while the application is unfocused.
		Application.runInBackground = true;
		
		instance = this;
		// Keeps this object alive across scene loads and gives this component to
		// FrameRefreshManager as its MonoBehaviour.
		DontDestroyOnLoad (this);
		FrameRefreshManager.Instance.MainMonoScript = this;
		
		PayManager.Instance.Add (this.gameObject);
		PlatformManager.Instance.Add (this.gameObject);
		// GiftManager is added only if it is missing, so an object that already carries one does
		// not get a second.
		GiftManager gift = gameObject.GetComponent<GiftManager> ();
		if (gift == null) {
			gameObject.AddComponent<GiftManager>();
		}

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	private void Start () {

		// Initialization is deferred to Start so that Awake, including the instance assignment,
		// has already run.
		OnInitialize ();
	}

	// Update is called once per frame
	void Update () {
	
		// FrameRefreshManager runs before the update delegates every frame.
		FrameRefreshManager.Instance.RunUpdate ();
		OnUpdate ();
	}

	void FixedUpdate(){

		OnFixedUpdate ();
	}

	void OnApplicationQuit(){

		OnDispose ();
	}


	/// <summary>
	/// Gaining focus raises OnGameComeBackDelegateEvent and losing focus raises
	/// OnGameBackHomeDelegateEvent. Pause events trigger nothing.
	/// </summary>
	void OnApplicationFocus(bool isFocus){

		if (isFocus) {
			OnGameComeBack ();
		}else{
			OnGameBackHome ();
		}
	}

	void OnApplicationPause(bool isPause){

		if (isPause) {
			
		}
	}

	/// <summary>
	/// 初始化
	/// </summary>
	public virtual void OnInitialize(){

				// The order is resources, then network, then game manager.
				resourcesManager.Initialize ();
				
				
				networkManager.Initialize ();
		
				_gameManager.Initialize ();
		
		
	}

	public virtual void OnUpdate(){

		if (OnUpdateDelegateEvent != null) {
			OnUpdateDelegateEvent();
		}
	}

	public virtual void OnFixedUpdate(){

		if (OnFixedUpdateDelegateEvent != null) {
			OnFixedUpdateDelegateEvent();
		}
	}

	/// <summary>
	/// 处置
	/// </summary>
	public virtual void OnDispose(){

		
		
		// Managers are uninitialized in the order network, game, resources. Then both this
		// component and its GameObject are destroyed, ending the persistent root.
		networkManager.UnInitialize ();
		_gameManager.UnInitialize ();
		resourcesManager.UnInitialize ();
		GameObject.Destroy (this);
		GameObject.Destroy (this.gameObject);
	}

	/// <summary>
	/// 与服务器断开连接时的处理
	/// </summary>
	public virtual void OnDisconnect(){

		// A disconnect goes through the same teardown as quitting, so the root object is
		// destroyed.
		OnDispose ();
	}
	
	/// <summary>
	/// 初始化数据
	/// </summary>
	public virtual void InitData(){

	}

	/// <summary>
	/// 显示登录界面
	/// </summary>
	public virtual void ShowLoginScene(){

	}

	/// <summary>
	/// 显示创建角色界面
	/// </summary>
	public virtual void ShowCreateRoleScene(){

	}

	/// <summary>
	/// Loads the sence.
	/// </summary>
	public virtual void LoadSence(){

        // Runs SceneManager's loader as a coroutine on this object for CurentSence, so CurentSence
        // must be set before calling.
        StartCoroutine(SceneManager.Instance.LoadSence(this.currentSence));
	}

	/// <summary>
	/// 退出登录,返回登录页面
	/// </summary>
	public virtual void Logout(){

	}

	/// <summary>
	/// 进入场景的时候
	/// </summary>
	/// <param name="senceId">Sence identifier.</param>
	/// <param name="type">Type.</param>
	public virtual void OnEntedSence(int senceId,int type){

	}

	/// <summary>
	/// 暂停游戏
	/// </summary>
	public void PauseGame(){

		// A timeScale of 0 halts scaled time and FixedUpdate calls, but Update and its delegates
		// keep running.
		Time.timeScale = 0;
	}

	/// <summary>
	/// 恢复游戏
	/// </summary>
	public void ResumeGame(){

		Time.timeScale = 1;
	}

	/// <summary>
	/// 延时调用事件
	/// </summary>
	/// <param name="delay">Delay.</param>
	public void DelayCall(float delay){
		
		// Invoke finds OnDelayCall by name, so renaming that method breaks this call without a
		// compile error. Each call schedules one more invocation.
		Invoke ("OnDelayCall", delay);
	}
	
	private void OnDelayCall(){
		
		if (OnDelayCallDelegateEvent != null) {
			OnDelayCallDelegateEvent();
		}
	}

	private void OnGameBackHome(){

		if (OnGameBackHomeDelegateEvent != null) {
			OnGameBackHomeDelegateEvent();
		}
	}

	private void OnGameComeBack(){

		if (OnGameComeBackDelegateEvent != null) {
			OnGameComeBackDelegateEvent();
		}
	}

	public virtual void ExitGame(){
		
		// Application.Quit is ignored when running in the editor.
		Application.Quit();
	}



}
