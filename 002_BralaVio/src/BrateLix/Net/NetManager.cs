/*
 * Queues outgoing game commands and sends them one at a time, either as HTTP POST forms to
 * HTTP_CMD_URL or through LocalManager for offline handling. Each reply is turned into a
 * BaseCommand subclass and queued for the registered receive handler. Initialize hooks
 * OnLateUpdate into MainManager's fixed-update event, so each tick dispatches at most one received
 * command and starts at most one send; the methods named "Thread" run on that loop, not on
 * separate threads. The isSending and stopSendData flags hold the send queue while a request is
 * pending. Before queuing a reply, ParseNetData pushes its shared data (role, bag, skills,
 * friends, tasks, maps, shop, mail) into their managers.
 */
using UnityEngine;
using System.Collections;
using BrateLix.Net.Command;
using System.Collections.Generic;
using System;
using BrateLix;
using BrateLix.Net;
using BrateLix.Scene;
using LitJson;
using BrateLix.LocalData;
using BrateLix.Local;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Task;
using BrateLix.Scene.Friend;
using BrateLix.Scene.Skill;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Map;
using BrateLix.Scene.Shop;
using BrateLix.Scene.Mail;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.Challenge;
namespace BrateLix.Net
{
    /// <summary>
    /// 网络管理类
    /// </summary>
    public class NetManager
    {
        public NetManager()
        {
        }
        /// <summary>
        /// Holds parsed replies from ParseNetData until ReceiveDataThread hands them, one per tick,
        /// to OnReceiveServerData.
        /// </summary>
        Queue<NetCMDData> _netRecivCmdQueue = new Queue<NetCMDData>();
        /// <summary>
        /// Holds commands from SendData and PushSendNetData; SendDataThread takes at most one per
        /// tick, and only when no request is pending.
        /// </summary>
        Queue<NetCMDData> _netSendCmdQueue = new Queue<NetCMDData>();
        //服务器HTTP命令协议数据
        public string HTTP_CMD_URL;

        /// <summary>
        /// Created once at type initialization; callers reach it through Instance, and every queue,
        /// flag and cached value lives on this one object.
        /// </summary>
        private static readonly NetManager instance = new NetManager();

        public string serverIp=string.Empty; //服务器ip地址
        public ushort serverID; //服务器ID
        public string player_id ="0"; //玩家ID
        public int accid; //账户ID
        public int serverPort; //服务器端口
        public bool isNewUser; //新账户登陆
        /// <summary>
        /// Session value echoed to the server as the "ssid" form field; ParseNetData overwrites it
        /// from each successful reply, and PostWWWData turns null or empty into "0" before sending.
        /// </summary>
        public string ssid= "0";

        public ConnectDelegateEvent OnConnectEvent; //连接事件

        private ReceiveNetWorkData _onReceiveServerData;

        /// <summary>
        /// Seconds since the last completed HTTP request, compared against this by DoHeartBeat; it
        /// is filled from the "hbt" key of a successful 10000 reply and stays 0 until then.
        /// </summary>
        int HEART_BEAT_TIMER; //心跳时间
        public int HEART_BEAT_INTVAL; //心跳间隔时间
        public int LOGOUT_TIME_INTVAL; //离线时间间隔
        public int NOTICE_TIME_INTVAL; //离线应用程序时间间隔

        /// <summary>
        /// Set when each HTTP request finishes, whether it succeeded or failed; it stays at its
        /// default until the first request completes.
        /// </summary>
        DateTime lastSendDataTime;

        /// <summary>
        /// Command IDs that SendData always marks for the network, even when the game model is not
        /// NETWORK; Initialize fills it.
        /// </summary>
        private List<ushort> netcmdList = new List<ushort>();
        

        /// <summary>
        /// While true, GetNetCMDData returns null, so received replies wait in the queue without
        /// being lost.
        /// </summary>
        private bool _stopReciveData;

        /// <summary>
        /// 是否暂时中断网络数据收包
        /// </summary>
        public bool StopReciveData
        {
            get { return _stopReciveData; }
            set { _stopReciveData = value; }
        }

        public static NetManager Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialize()
        {
            // Initialize should run once: a second call would add these IDs again (harmless for
            // Contains) but would also subscribe OnLateUpdate twice, doubling the receives and
            // sends per tick.
            netcmdList.Add(20001);
            netcmdList.Add(15500);
            netcmdList.Add(15501);
            netcmdList.Add(15606);

            netcmdList.Add(49003);
            netcmdList.Add(49002);
            netcmdList.Add(49006);
            netcmdList.Add(49007);
            netcmdList.Add(49004);

            netcmdList.Add(59001);
            netcmdList.Add(59004);
            netcmdList.Add(59003);

            netcmdList.Add(15600);
            netcmdList.Add(15601);
            netcmdList.Add(15602);
            netcmdList.Add(15603);
            netcmdList.Add(15604);
            netcmdList.Add(15605);
            netcmdList.Add(30006);
            netcmdList.Add(30002);
            netcmdList.Add(30008);

            
            // Subscribes to the fixed-update event, so the queues advance at the fixed timestep
            // rather than once per rendered frame.
            MainManager.Instance.OnFixedUpdateDelegateEvent += OnLateUpdate;
        }

        public void OnLateUpdate()
        {
            // The receive step runs before the send step, so a reply queued by a request that
            // finished earlier is dispatched before the next request starts.
            ReceiveDataThread();
            SendDataThread();
        }

        /// <summary>
        /// 接收消息队列线程
        /// </summary>
        void ReceiveDataThread()
        {
            // Returns null when the queue is empty or receiving is paused. With no handler set,
            // the dequeued reply is dropped.
            NetCMDData curNetData = GetNetCMDData();
            if (curNetData != null)
            {
                if (_onReceiveServerData != null)
                {
                    _onReceiveServerData(curNetData.cmd, curNetData.data);
                }
            }
        }

        /// <summary>
        /// 发送消息队列线程
        /// </summary>
        void SendDataThread()
        {
            // Set by the local branch below; while it is true nothing is sent, including network
            // commands waiting behind the local one.
            if (stopSendData)
            {
                return;
            }

            // isSending is set by PostData and cleared only when a reply is parsed or
            // setBeginSending is called, so at most one HTTP request is in flight.
            if (isSending == false && _netSendCmdQueue.Count > 0)
            {
                NetCMDData cmdData = _netSendCmdQueue.Dequeue();

                int cmd = cmdData.cmd;

                BaseCommand data = cmdData.data;
                
                if (cmdData.isLocal == false)
                {
                    // The command's paramData supplies the form fields; with no command object an
                    // empty dictionary is used, so the keys added below always have a target.
                    Dictionary<string, string> par = null;
                    if (data!=null) {
                        par = data.paramData();
                     }
                    else
                    {
                        par = new Dictionary<string, string>();
                    }

                    // Except for 20001 and 15500, every network send may carry the player snapshot
                    // and the new-user flag. Those two always go without them.
                    if( cmd!=20001 && cmd!=15500)
                    {
                        string playInfo=LocalManager.Instance.GetPlayerInfo();
                        string equipInfo=LocalManager.Instance.GetPlayerEquipInfo();
                        string playerAtt=LocalManager.Instance.GetPlayerAtt();

                        // Compares against the strings sent last time. On the first send the
                        // cached fields are null, so non-null info is attached; a later send with
                        // unchanged strings omits pi, ei and pa. paramData must not already
                        // contain these keys, because Dictionary.Add throws on a duplicate.
                        if(playInfo!=this.playerInfo || equipInfo!=this.equipInfo || playerAtt!= this.playerAtt)
                        {
                            this.playerInfo=playInfo;
                            this.equipInfo=equipInfo;
                            this.playerAtt=playerAtt;
                            par.Add("pi", playerInfo);
                            par.Add("ei", equipInfo);
                            par.Add("pa", playerAtt);
                        }
                        // "ir" rides on only the first qualifying send after isNewUser is set,
                        // because the flag is cleared here.
                        if(isNewUser)
                        {
                            par.Add("ir", "1");
                            isNewUser=false;
                        }
                    }
                   
                    PostData(cmd, par);
                    
                }
                else
                {
                    // Set before the coroutine starts, so the next tick cannot dequeue another
                    // command while the local handler is still pending.
                    stopSendData = true;
                    StartCoroutine( PostDataToLocal(cmd, data));
                }
            }
        }

        /// <summary>
        /// 存入发送数据
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="data"></param>
        public void PushSendNetData(int cmd, BaseCommand data)
        {

            // Unlike SendData, this always marks the command for the network and skips the
            // netcmdList and game-model check.
            NetCMDData netCmdData = new NetCMDData();
            netCmdData.cmd = cmd;
            netCmdData.data = data;
            netCmdData.isLocal = false;
            _netSendCmdQueue.Enqueue(netCmdData);
   
        }

        /// <summary>
        /// 存入回调消息
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="data"></param>
        public void PushReviceData(int cmd, BaseCommand data)
        {
            // Used by ParseNetData after a successful parse; callers can also inject a reply that
            // will reach OnReceiveServerData on a later tick.
            NetCMDData netCmdData = new NetCMDData();
            netCmdData.cmd = cmd;
            netCmdData.data = data;
            netCmdData.isLocal = false;
            _netRecivCmdQueue.Enqueue(netCmdData);
        }

        /// <summary>
        /// 获取收到的数据
        /// </summary>
        /// <returns></returns>
        public NetCMDData GetNetCMDData()
        {
            // Returns at most one item per call. While _stopReciveData is true, items stay queued
            // and are delivered once it is cleared.
            if (_netRecivCmdQueue.Count > 0 && _stopReciveData == false)
            {
                NetCMDData netData = _netRecivCmdQueue.Dequeue();
                return netData;
            }
            return null;
        }

        /// <summary>
        /// 接收单个服务器数据
        /// </summary>
        public ReceiveNetWorkData OnReceiveServerData
        {
            get { return _onReceiveServerData; }
            set { _onReceiveServerData = value; }
        }

        public void SendData(ushort cmd)
        {
            SendData(cmd, null);
        }
        /// <summary>
        /// Decides the route at enqueue time. Example: in LOCAL mode, 15501 is in netcmdList and is
        /// posted over HTTP, while 10060 is not and goes to LocalManager.HandleCMD; in NETWORK mode
        /// every command is posted.
        /// </summary>
        public void SendData(ushort cmd, BaseCommand data)
        {

            NetCMDData netCmdData = new NetCMDData();
            if (MainManager.Instance.gameModel == GAME_MODEL.NETWORK || netcmdList.Contains(cmd) == true)
            {
                netCmdData.isLocal = false;
            }
            else
            {
                netCmdData.isLocal = true;
            }


            netCmdData.cmd = cmd;
            netCmdData.data = data;
            _netSendCmdQueue.Enqueue(netCmdData);
        }

        /// <summary>
        /// 发送本地模块
        /// </summary>
        /// <param name="data"></param>
        IEnumerator PostDataToLocal(int cmd, BaseCommand data)
        {
            // Yields one frame before the loading indicator and the local handler run, so the
            // handler runs outside the send tick that started it.
            yield return 0;

            BrateLix.Scene.SceneManager.Instance.ShowLoading(true);
            // LocalManager returns a JSON string shaped like a server reply. A null or empty
            // result skips parsing, so nothing reaches the receive queue.
            string baseCommand= Local.LocalManager.Instance.HandleCMD(cmd, data);

            if (baseCommand!=null  && baseCommand!= string.Empty)
            {
                // Parses with isLocal true; ParseNetData passes that flag on when it builds the
                // mail command.
                ParseNetData(cmd, baseCommand,true);
            }
            BrateLix.Scene.SceneManager.Instance.ShowLoading(false);

            yield return 1;
        }


        /// <summary>
        /// 执行心跳任务
        /// </summary>
        public void DoHeartBeat()
        {
             // Whole seconds since the last completed request. Example: with HEART_BEAT_INTVAL 30
             // and the last request 45 s ago, 45 >= 30 and 10060 is queued.
             int curIntval=(int)DateTime.Now.Subtract(lastSendDataTime).TotalSeconds;
             if (curIntval>=HEART_BEAT_INTVAL)
             {
                 // Goes through the normal send queue, so its route follows SendData's rule: 10060
                 // is not in netcmdList, so in non-NETWORK modes it is routed locally.
                 SendData(10060);
             }
            // 发送心跳信息
        }

        /// <summary>
        /// 执行心跳
        /// </summary>
        /// <param name="isRun"></param>
        public void RunHeartBeat(bool isRun)
        {
        }

        public void GetData(string action)
        {

            // The action text is appended directly to HTTP_CMD_URL; GetWWWData records the result
            // in a local NetWorkData and writes successful text to the debug log.
            string actionURL =  HTTP_CMD_URL + action;
            StartCoroutine(GetWWWData(actionURL));
        }

        /// <summary>
        /// True from PostData until a reply is parsed. On the alert-error paths in PostWWWData it
        /// stays true, holding the queue until RePostData succeeds or setBeginSending clears it.
        /// </summary>
        public bool isSending;
        public bool stopSendData;

        /// <summary>
        /// The last command and parameters handed to PostData, kept so RePostData can send the same
        /// request again.
        /// </summary>
        int curCMD;
        Dictionary<string, string> curParam;

        /// <summary>
        /// 重发数据
        /// </summary>
        public void RePostData()
        {
            // Reuses the same dictionary, which PostWWWData already filled with ssid, session_id
            // and pid. The ContainsKey checks skip re-adding them, so the old ssid and session_id
            // are sent again, but pid is overwritten with the current role id.
            PostData(curCMD, curParam);
        }

        public void setBeginSending()
        {
            // Lets SendDataThread start the next queued command without resending the one that
            // failed.
            this.isSending = false;
        }

        public void PostData(int cmd)
        {
            PostData(cmd, null);
        }

        void PostData(int cmd, Dictionary<string, string> param)
        {
            // The busy flag and the retry data are recorded before the coroutine starts, so the
            // next tick cannot start a second request.
            isSending = true;
            curCMD = cmd;
            curParam = param;
            StartCoroutine( PostWWWData(cmd, param));
        }

        /// <summary>
        /// 获得服务器运行模式
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public string GetDataHttpModel(int cmd)
        {
            // In LOCAL mode only 20001 keeps a real route ("version"); every other command is
            // tagged "Local".
            if (MainManager.Instance.gameModel == GAME_MODEL.LOCAL)
            {
                if (cmd == 20001)
                {
                    return "version";
                }
                else
                {
                    return "Local";
                }

            }
            // Unlisted commands fall through to "account". Example: 15305 maps to "flight", and an
            // unknown 99999 stays "account".
            string curMethod="account";
            switch(cmd)
            {
                case 20001:
                    {
                        curMethod = "version";
                        break;
                    }
                case 10000:
                case 9000:
                    {
                        curMethod = "login";
                        break;
                    }
                case 10003:
                case 60002:
                    {
                        curMethod = "account";
                        break;
                    }
                case 10060:
                case 15302:
                case 15304:
                case 30001:
                    {
                        curMethod = "Player";
                        break;
                    }
                case 15303:
                    {
                        curMethod = "Skill";
                        break;
                    }
                case 15010:
                case 15020:
                case 15030:
                case 15062:
                case 15306:
                case 15307:
                    {
                        curMethod = "BackPack";
                        break;
                    }
                case 61000:
                    {
                        curMethod = "DialyCheck";
                        break;
                    }
                case 15305:
                case 20004:
                case 30003:
                case 30004:
                case 30005:
                    {
                        curMethod = "flight";
                        break;
                    }
                case 15069:
                case 15130:
                case 15300:
                case 15301:
                case 30002:
                    {
                        curMethod = "Goods";
                        break;
                    }
                case 15600:
                case 15601:
                case 15602:
                case 15603:
                case 15604:
                case 15605:
                case 15606:
                        {
                        curMethod = "friend";
                        break;
                    }
                case 49002:
                case 49003:
                case 49004:
                case 49006:
                case 49007:
                        {
                        curMethod = "arena";
                        break;
                    }
                case 15607:
                case 15608:
                case 15609:
                        {
                        curMethod = "task";
                        break;
                    }
                case 15018:
                case 15019:
                        {
                        curMethod = "shop";
                        break;
                    }
                case 59002:
                case 61001:
                    {
                        curMethod = "mail";
                        break;
                    }
                case 59001:
                case 59003:
                case 59004:
                    {
                        curMethod = "challenge";
                        break;
                    }
                    //支付
                case 30000:
                    {
                        curMethod = "payment";
                        break;
                    }
           
                case 12005:
                    {
                        curMethod = "scene";
                        break;
                    }
                    //聊天
                case 15501:
                    {
                        curMethod = "chat";
                        break;
                    }

                #region 通知
                    //公告、离线通知
                case 15500:
                    {
                        curMethod = "notice";
                        break;
                    }
#endregion 

            }

            return curMethod;
        }


        /// <summary>
        /// 获取网页数据
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        IEnumerator GetWWWData(string url)
        {
            // Yields a frame first, so the request starts on a later tick than the call to
            // GetData.
            yield return 0;
            NetWorkData data = new NetWorkData();

            WWW getData = new WWW(url);
            yield return getData;

            // A non-null error string means the request failed; the error text replaces the body
            // in the NetWorkData.
            if (getData.error != null)
            {
                data.isError = true;
                data.content = getData.error;
            }
            else
            {
                data.isError = false;
                data.content = getData.text;
                Debug.Log(getData.text);
            }
            getData.Dispose();
        }

    

        /// <summary>
        /// 提交POST数据
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="dic"></param>
        /// <returns></returns>
        IEnumerator PostWWWData(int cmd,  Dictionary<string, string> dic)
        {
            // Yields once so the loading indicator and form are built on the next frame rather
            // than inside the send tick.
            yield return 0;

            // These four commands run without the loading overlay; every other request shows it
            // until the reply is handled.
            if (cmd != 15500 
                && cmd!= 10060
                && cmd != 30006  
                && cmd != 30008)
            {
                BrateLix.Scene.SceneManager.Instance.ShowLoading(true);
            }
            // 创建Form 容器
            WWWForm form = new WWWForm();

            // A null dictionary is replaced by a new one; a caller's dictionary is changed in
            // place, and it is the same object PostData kept in curParam.
            Dictionary<string, string> param = dic == null ? new Dictionary<string, string>() : dic;


            if (param.ContainsKey("ssid") == false)
            {
                // Normalizes the field itself, so later requests also send "0" until a reply
                // supplies a new ssid.
                if (ssid == string.Empty || ssid ==null)
                {
                    ssid="0";
                }
                param.Add("ssid", ssid);
            }

            // An empty or null player_id becomes "0". The form's pid comes from RoleManager's role
            // id instead.
            if (player_id == null||player_id == string.Empty)
            {
                player_id = "0";
            }

            // 添加参数
            if (param.ContainsKey("session_id") == false)
            {
                // Requires RoleManager's AccountInfo and roleBaseInfo to be set before any request
                // is posted.
                param.Add("session_id", RoleManager.Instance.AccountInfo.accountkey);
            }

            if (param.ContainsKey("pid") == false)
            {
                param.Add("pid", RoleManager.Instance.roleBaseInfo.id.ToString());
            }
            else
            {
                // A pid from the caller is always replaced by the current role id, so the server
                // gets RoleManager's value.
                param["pid"] = RoleManager.Instance.roleBaseInfo.id.ToString();
            }
       

            // Copies every parameter, including the ones added above, into the POST body as form
            // fields.
            foreach (string key in param.Keys)
            {
                form.AddField(key, param[key]);
            }

            // 设定URL   
            string url = HTTP_CMD_URL + "?c=" + GetDataHttpModel(cmd) + "&cmd=" + cmd + "&t=" + Time.time.ToString();
            // The URL carries the route from GetDataHttpModel, the command and Time.time. Example:
            // command 15010 at time 12.5 gives "?c=BackPack&cmd=15010&t=12.5".
            WWW getData = new WWW(url, form);
            yield return getData;

            // Exceptions raised while parsing the reply, such as malformed JSON, are caught below.
            // They log the text and raise the network-error alert, leaving isSending true.
            try
            {
                if (getData.error != null)
                {
                    // Most failed requests open the error window and leave the queue held for a
                    // retry. For 20001, 15500, 30006 and 30008 the failure is parsed as an empty
                    // object and sending resumes.
                    if(cmd != 20001
                        && cmd != 15500
                        && cmd != 30006
                        && cmd != 30008 )
                    {
                        AlertNetErrorMessage();
                    }
                    else
                    {
                        //单实例的NetManager这里的自动发送请求版本协议会停掉所有的请求。
                        ParseNetData(cmd, "{}");
                        BrateLix.Scene.SceneManager.Instance.ShowLoading(false);
                        isSending = false;
                    }
                }
                else
                {
                    // Parses before clearing isSending, so managers are updated and the reply is
                    // queued before the next command can start.
                    ParseNetData(cmd, getData.text);
                    BrateLix.Scene.SceneManager.Instance.ShowLoading(false);
                    isSending = false;
                }
                getData.Dispose();
            }
            catch (Exception e)
            {
                Debug.Log( "cmd:"+getData.text + ";"+e.Message.ToString());
                AlertNetErrorMessage();
            }

            getData.Dispose();
            // Updated after both success and failure, so a failed request also restarts
            // DoHeartBeat's countdown.
            lastSendDataTime=DateTime.Now;
            yield return 1;
        }

        /// <summary>
        /// 解析返回数据
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="dataStr"></param>
        void ParseNetData(int cmd, string dataStr)
        {
            // Network replies go through this overload, so isLocal is false for them.
            ParseNetData(cmd,dataStr, false);
        }

        //解析返回数据
        void ParseNetData(int cmd, string dataStr,bool isLocal)
        {

            // Stays null for any command the switch does not list, for example 10060, 30006 or
            // 30008. Those replies are not parsed, reach no manager and are never queued.
            BaseCommand baseCommand=null;

            switch (cmd)
            {
                #region 账户信息 

                case 10000:
                    { baseCommand = new SCMD10000(); break; }

                case 10003:
                    { baseCommand = new SCMD10003(); break; }

                case 20001:
                    { baseCommand = new SCMD20001(); break; }

                case 9000:
                    { baseCommand = new SCMD90000(); break; }

                case 60002:
                    {
                        baseCommand = new SCMD60002();
                        break;
                    }
                case 60003:
                    {
                        // A plain BaseCommand still runs the shared error, common-info and message
                        // handling; it adds no command-specific fields.
                        baseCommand = new BaseCommand();
                        break;
                    }
                #endregion
                #region 场景剧本信息
                case 12005:
                    {
                        baseCommand = new SCMD12005();
                        break;
                    }
                #endregion
                #region 玩家信息
                case 15010:
                case 15020:
                case 15130:
                case 15300:
                case 15301:
                case 15302:
                case 15303:
                case 15304:
                case 15307:
                    {
                        baseCommand = new SCMD15010();
                        break;
                    }
                case 15306:
                    {
                        // 15306 uses SCMD15307, while 15307 itself falls in the SCMD15010 group
                        // above.
                        baseCommand = new SCMD15307();
                        break;
                    }
                case 15030:
                    {
                        baseCommand = new SCMD15030();
                        break;
                    }
                case 15062:
                    {
                        baseCommand = new SCMD15062();
                        break;
                    }
                case 15069:
                    {
                        baseCommand = new SCMD15069();
                        break;
                    }
                #endregion
                #region 商店信息
                case 15018:
                case 15019:
                    {
                        baseCommand = new SCMD15018();
                        break;
                    }
                #endregion
                #region 通知
                //聊天、公告
                case 15500:
                case 15501:
                    {
                        baseCommand = new SCMD15500(); break;
                    }
                #endregion
                #region 好友
                case 15600:
                case 15601:
                case 15602:
                case 15603:
                case 15604:
                case 15605:
                    {
                        baseCommand = new SCMD15600();
                        break;
                    }
                case 15606:
                    {
                        baseCommand = new SCMD15606();
                        break;
                    }
                #endregion
                #region 任务信息
                case 15607:
                    {
                        baseCommand = new SCMD15607();
                        break;
                    }
                case 15608:
                case 15609:
                    {
                        baseCommand = new BaseCommand();
                        break;
                    }
                #endregion
                #region 飞行器信息
                case 15305:
                    {
                        baseCommand = new SCMD15305();
                        break;
                    }
                case 20004:
                    {
                        baseCommand = new SCMD20004();
                        break;
                    }
                case 30003:
                case 30004:
                case 30005:
                    {
                        baseCommand = new BaseCommand();
                        break;
                    }
                #endregion
                #region 充值信息
                case 30000:
                    {
                        baseCommand = new BaseCommand();
                        break;
                    }
                #endregion
                case 30007:
                    {
                        baseCommand = new BaseCommand();
                        break;
                    }
                #region 挑战怪兽
                case 30002:
                    {
                        baseCommand = new SCMD30002();
                        break;
                    }
                case 30009:
                    {
                        baseCommand = new SCMD30009();
                        break;
                    }
                case 30010:
                    {
                        baseCommand = new SCMD30010();
                        break;
                    }
                #endregion
                #region 竞技场协议
                case 49002:
                case 59004:
                    {
                        baseCommand = new SCMD49002();
                        break;
                    }
                case 49003:
                case 49006:
                case 49007:
                    {
                        baseCommand = new SCMD49003();
                        break;
                    }
                case 49004:
                    {
                        baseCommand = new SCMD49004();
                        break;
                    }
                #endregion
                #region 挑战信息
                case 59001:
                case 59003:
                    {
                        baseCommand = new SCMD59001();
                        break;
                    }
                #endregion
                #region 邮件信息
                case 59002:
                case 61001:
                    {
                        baseCommand = new SCMD59002();
                        break;
                    }
                #endregion
                //每日签到
                case 61000:
                    {
                        baseCommand = new BaseCommand();
                        break;
                    }
            }


            // The literal text "null" and unmapped commands skip all processing. Nothing is queued
            // for them, so the receive handler never sees them.
            if (dataStr != "null" && baseCommand != null)
            {
                // The JSON must contain the keys that ReadError, CommonInfo and PaseData look for;
                // ReadError sets errorMsg, and it must be empty for the success path.
                JsonData resultData = LocalDataManager.Instance.LoadStringToJson(dataStr);
                baseCommand.ReadError(resultData);

                // Replies with an error are not queued for the receive handler. They only trigger
                // the prompts below.
                if (baseCommand.errorMsg != string.Empty)
                {
                    
                    // NOT_LOGIN is matched as a raw code, while the cash and gold cases compare
                    // against localized text, so they match only when the server message equals
                    // the current language's string.
                    if (baseCommand.errorMsg == "NOT_LOGIN")
                    {
                        SceneManager.Instance.OnLogout();
                    }
                    else if (baseCommand.errorMsg == LanguageManager.Instance.GetValueByKey("CASH_NOT_ENOUGH"))
                    {
                        SceneManager.Instance.CurrentSence.CheckBuyCash();
                        SceneManager.Instance.AlertMessageTip(baseCommand.errorMsg);
                    }
                    else if (baseCommand.errorMsg == LanguageManager.Instance.GetValueByKey("GOLD_NOT_ENOUGH"))
                    {
                        SceneManager.Instance.CurrentSence.CheckBuyGold();
                        SceneManager.Instance.AlertMessageTip(baseCommand.errorMsg);
                    }
                    else
                    {
                        SceneManager.Instance.AlertMessageTip(baseCommand.errorMsg);
                        Debug.Log(baseCommand.errorMsg);
                    }
                }
                else
                {
                    //无论成功失败都可以获得的信息，技能信息，物品信息，SSID
                    baseCommand.CommonInfo(resultData);
                    // The ssid from this reply is sent with the next request; if it is empty,
                    // PostWWWData sends "0" instead.
                    ssid = baseCommand.ssid;
                    //刷新角色信息
                    if (baseCommand.playerInfo != null)
                    {
                        RoleManager.Instance.setRoleBaseInfo(baseCommand.playerInfo);
                    }

                    //更新背包里面的物品信息
                    if (baseCommand.goodsList.Count > 0)
                    {
                        BagPackManager.Instance.UpdateGoodsInfo(baseCommand.goodsList);
                    }

                    if(baseCommand.skillList.Count>0)
                    {
                        SkillManager.Instance.UpdateSkill(baseCommand.skillList);
                    }


                    //更新好友信息
                    if (baseCommand.friendList.Count > 0)
                    {
                        FriendManager.Instance.UpdateFriendList(baseCommand.friendList);
                    }

                    //更新好友请求列表
                    if (baseCommand.friendApplyList.Count > 0)
                    {
                        FriendManager.Instance.UpdateFriendApplyList(baseCommand.friendApplyList);
                    }

                    if (baseCommand.friendRecommondList.Count > 0)
                    {
                        FriendManager.Instance.recommList = baseCommand.friendRecommondList;
                    }

                    //更新任务信息
                    if (baseCommand.taskList.Count > 0)
                    {
                        TaskManager.Instance.UpdateTask(baseCommand.taskList);
                    }

                    //更新每日签到信息
                    if (baseCommand.dialyCheckList.Count > 0)
                    {
                        BralaVio.FightCorpse.Common.DialyCheckManager.Instance.UpdateDailyCheckList(baseCommand);
                    }

                    //更新图鉴信息
                    if (baseCommand.tuJianVOList.Count > 0)
                    {
                        GoodsListManage.Instance.UpdateTuJian(baseCommand.tuJianVOList);
                    }

                    //更新开启地图信息
                    if (baseCommand.openMapList.Count > 0)
                    {
                        MapManager.Instance.UpdateMapInfo(baseCommand.openMapList);
                    }

                    //更新副本通关奖励信息
                    if (baseCommand.fuBenAwardList.Count > 0)
                    {
                        MapManager.Instance.UpdateFuBenAwardList(baseCommand.fuBenAwardList);
                    }



                    //更新商城金币物品
                    if (baseCommand.cashShopList.Count > 0)
                    {
                        ShopManager.Instance.cashShopList = baseCommand.cashShopList;
                    }
                    //更新商城点赞物品
                    if (baseCommand.shopGoodsList.Count > 0)
                    {
                        ShopManager.Instance.shopGoodsList = baseCommand.shopGoodsList;
                    }

                    // JsonData is cast to IDictionary to test for a key without an exception. Mail
                    // is parsed by a separate SCMD59002 whatever the command, and isLocal is
                    // passed on to it.
                    if (((IDictionary)resultData).Contains("mail"))
                    {
                        SCMD59002 newMailCommand = new SCMD59002();
                        newMailCommand.NPaseData(resultData, isLocal);
                        MailManager.Instance.UpdateMailList(newMailCommand);
                    }

                   

                    // A "pid" in any successful reply overwrites the role id, and later requests
                    // put that id in their form.
                    if (((IDictionary)resultData).Contains("pid"))
                    {
                        int pid = baseCommand.ReadInt(resultData["pid"]);
                        RoleManager.Instance.roleBaseInfo.id = pid;

                    }


                    // The command-specific parse runs after the shared updates, so the receive
                    // handler gets a fully filled object.
                    baseCommand.PaseData(resultData);

                    if (cmd == 10000)
                    {
                        // Only "hbt" is tested, but "lot" and "nil" are read at once, so a login
                        // reply carrying hbt must also carry both of them.
                        if (((IDictionary)resultData).Contains("hbt"))
                        {
                            HEART_BEAT_INTVAL = baseCommand.ReadInt(resultData["hbt"]);
                            LOGOUT_TIME_INTVAL = baseCommand.ReadInt(resultData["lot"]);
                            NOTICE_TIME_INTVAL = baseCommand.ReadInt(resultData["nil"]);
                        }
                        //初始化行囊的设置

                        GoodsListManage.Instance.updateTrainGoods(baseCommand.trainGoodsList);

                        // Challenge state arrives inside the login reply; a separate SCMD59001
                        // parses it and hands it to ChallengeManager.
                        if (((IDictionary)resultData).Contains("challengeInfo"))
                        {
                            SCMD59001 commmand = new SCMD59001();
                            commmand.PaseData(resultData);
                            ChallengeManager.Instance.UpdateChallengeInfo(commmand);
                        }
                        
                    }

                    string message = baseCommand.ReadInfo(resultData);

                    // Queued before the info message is shown, so the receive handler runs no
                    // earlier than the next fixed-update tick.
                    PushReviceData(cmd,baseCommand);

                    if (message != string.Empty)
                    {
                        BrateLix.Scene.SceneManager.Instance.AlertMessageTip(message);
                    }
                }

            }
        }

        /// <summary>
        /// 提示网络中断
        /// </summary>
        void AlertNetErrorMessage()
        {
            if (OnConnectEvent != null)
            {
                // Reports failure with 0 and CONNECT_HTTP_FAILED to any connection listener, then
                // opens the error window and hides the loading overlay.
                OnConnectEvent(0, NETWOKR_CONNECT_STATE.CONNECT_HTTP_FAILED, string.Empty);
            }

            BrateLix.Scene.SceneManager.Instance.CurrentSence.ShowWindow("NetErrorWindow");

            BrateLix.Scene.SceneManager.Instance.ShowLoading(false);
        }

        /// <summary>
        /// 增加协程
        /// </summary>
        /// <param name="routine"></param>
        public void StartCoroutine(IEnumerator routine)
        {
            // Borrows MainManager's coroutine runner, so these coroutines live as long as
            // MainManager's object does.
            MainManager.Instance.StartCoroutine(routine);
        }

        /// <summary>
        /// 重置NetManage
        /// </summary>
        public void Reset()
        {
            // Empties both queues and clears isSending. stopSendData, ssid and the cached player
            // snapshot keep their values.
            RunHeartBeat(false);
            this._netRecivCmdQueue.Clear();
            this._netSendCmdQueue.Clear();
            this.isSending = false;
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void UnInitialize()
        {
        }

       /// <summary>
       /// The player, equipment and attribute strings last attached as pi, ei and pa.
       /// SendDataThread compares new values with these to decide whether to send them again.
       /// </summary>
       private string playerInfo;
       private string equipInfo;
       private string playerAtt;
    }
}
