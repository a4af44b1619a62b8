/*
 * Runs the chat panel. It turns each chat message from ChatManager into a row in a scrolling
 * table, sends typed text as a public message, and opens user or item details when a row is
 * clicked. Initialize subscribes to incoming chat and wires the send button. OnStart replays
 * stored messages, subscribes to server data and shortens the notice interval of the scene's
 * HomeInfoWindow. Clicking an item sends command 30002, and the reply opens a view-only weapon
 * tip; OnClose restores the interval and removes both subscriptions.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Scene.Chat;
using BralaVio.FightCorpse.Common;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.Chat.Model.Vo;
using System.Collections.Generic;
using BrateLix.Resources;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class ChatWindow : BaseWindow
    {
        public GameObject[] tabsArr;
        public UISprite chatContentBG;
        public UIButton btnSend;
        public UIInput txtMessage;
        public UIScrollView messageList;
        public UITable messageContent;
        int currentChannel;
        int messageCount;
        HomeInfoWindow homeInfoWindow;
        /// <summary>
        /// One message list for each key from 0 to 5, created in Initialize.
        /// </summary>
        Dictionary<int, List<ChatVo>> messagesData = new Dictionary<int, List<ChatVo>>();

      
        
        public override void Initialize()
        {

            transform.FindChild("tabs/btn1/labNormal").GetComponent<UILabel>().text =LanguageManager.Instance.GetValueByKey("LABLE_122") ;
            transform.FindChild("tabs/btn1/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_123") ;

            transform.FindChild("Input/Input/btnSend/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_128") ;

            messagesData.Add(0, new List<ChatVo>());
            messagesData.Add(1, new List<ChatVo>());
            messagesData.Add(2, new List<ChatVo>());
            messagesData.Add(3, new List<ChatVo>());
            messagesData.Add(4, new List<ChatVo>());
            messagesData.Add(5, new List<ChatVo>());

            // The chat subscription is added here, while the server-data handler is added in
            // OnStart; OnClose removes both.
            ChatManager.Instance.OnReciveChatMessageDelegateEvent += OnReciveChatMessage;
            btnSend.gameObject.AddComponent<UIEventListener>().onClick = this.sendMessage;

            
            this.InitTab(tabsArr);
            base.Initialize();
        }


        public override void OnStart()
        {
            // Resets the count that drives scrolling, then rebuilds the rows from ChatManager's
            // stored messages through the same handler used for live ones.
            messageCount = 0;

            //加载所有聊天内容
            foreach (ChatVo chatVo in ChatManager.Instance.messageList)
            {
                OnReciveChatMessage(chatVo);
            }
            //加载公告
            NoticeManager.Instance.GetAllNotice();
            base.OnStart();
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            //每个公告播放的时间间隔
            homeInfoWindow = Object.FindObjectOfType<HomeInfoWindow>() ;
            homeInfoWindow.noticeIntavel = Mathf.FloorToInt(NetManager.Instance.NOTICE_TIME_INTVAL/4) ;
            if (homeInfoWindow.noticeIntavel < 2.0f)
            {
                homeInfoWindow.noticeIntavel = 2.0f;
            }
            homeInfoWindow.GetAllNotice();
        }

        public override void OnTabClick(GameObject button)
        {
            // Resets every tab to its normal look, then gives only the clicked tab the selected
            // look.
            foreach (GameObject o in tabsArr)
            {
                o.transform.Find("selbg").gameObject.SetActive(false);
                o.transform.Find("labSel").gameObject.SetActive(false);
                o.transform.Find("labNormal").gameObject.SetActive(true) ;
                o.transform.Find("Background").gameObject.SetActive(true);
            }
            button.transform.Find("labSel").gameObject.SetActive(true);
            button.transform.Find("selbg").gameObject.SetActive(true);
            button.transform.Find("labNormal").gameObject.SetActive(false);
            button.transform.Find("Background").gameObject.SetActive(false);
            // Maps btn1, btn2 and btn3 to channels 0, 1 and 2; any other name leaves
            // currentChannel unchanged.
            switch (button.name)
            {
                case "btn1":
                    if (currentChannel != 0)
                    {
                        currentChannel = 0;
                       
                    }
                    break;
                case "btn2":
                    if (currentChannel != 1)
                    {
                        currentChannel = 1;
                        
                    }
                    break;
                case "btn3":
                    if (currentChannel != 2)
                    {
                        currentChannel = 2;
                        
                    }
                    break;
            }
        }
        
        

        public void OnReciveChatMessage(ChatVo chatVo)
        {

            // Each message becomes a new MessageItem instance, whose Labmessage label and goods
            // child are filled according to the message type.
            GameObject chatMessage = ResourcesManager.Instance.InstantiateHUDObject("MessageItem");
            Transform t = chatMessage.transform;
            UILabel messageLabel = t.FindChild("Labmessage").GetComponent<UILabel>();
            GameObject pro = t.FindChild("goods").gameObject;
           
            
            if (chatVo.type == (int)MessageType.PUBLIC)
            {
                // Public messages wrap the nickname in NGUI colour tags and add a [VIP] tag when
                // vip is 1. The row is named after the sender uid so OnShowUserInfo can parse it
                // back on click.
                if(chatVo.vip == 1){
                   messageLabel.text = "[4fe6f7]" + chatVo.nickname + "[-][ffff00][VIP][-]:" + chatVo.content;
                }else{
                   messageLabel.text = "[4fe6f7]" + chatVo.nickname + "[-]:" + chatVo.content;
                }
             
                chatMessage.gameObject.AddComponent<UIEventListener>().onClick = OnShowUserInfo;
                chatMessage.name = chatVo.uid.ToString(); ;
                pro.SetActive(false);
              

            }
            else if (chatVo.type == (int)MessageType.CELEBRITY)
            {
                
                messageLabel.text = chatVo.content;
                messageLabel.color = Color.white;
                // Celebrity messages may carry goodsinfo as two pipe-separated integers, e.g.
                // "1001|57". The first picks the icon and fills goods_id; the second fills the id
                // label that OnShowGoodsInfo reads.
                if (chatVo.goodsinfo != string.Empty)
                {
                    pro.SetActive(true);
                    string[] info = chatVo.goodsinfo.Split('|');
                    if (info.Length > 1)
                    {
                        // Any exception here, such as a non-numeric part, a failed lookup or no
                        // UIEventListener on the goods object, hides the icon but leaves the goods
                        // object active.
                        try
                        {
                            int goodsId = int.Parse(info[0]);
                            int id = int.Parse(info[1]);

                            pro.transform.FindChild("goods_id").GetComponent<UILabel>().text = goodsId.ToString();
                            pro.transform.FindChild("id").GetComponent<UILabel>().text = id.ToString();
                            GoodsBasic basicgood = GoodsListManage.Instance.getBasicGood(goodsId);
                            GameObject icon = pro.transform.FindChild("icon").gameObject;
                            icon.GetComponent<UITexture>().mainTexture = basicgood.goodsIcon();
                            pro.AddComponent<UIButton>().tweenTarget = icon;
                            pro.GetComponent<UIEventListener>().onClick = OnShowGoodsInfo;
                        }
                        catch
                        {
                            pro.transform.FindChild("icon").gameObject.SetActive(false);
                           
                        }
                        
                    }
                }

            }
            // Reparenting keeps the world transform, so local position and scale are reset
            // afterwards; repositionNow makes the table lay out the new row.
            t.FindChild("labTime").GetComponent<UILabel>().text = string.Empty;
            // Lets a drag that starts on a row scroll messageList.
            chatMessage.AddComponent<UIDragScrollView>().scrollView = messageList;
            t.parent = messageContent.transform;
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;
            messageContent.repositionNow = true;

            messageCount++;
            // From the ninth message on, each new row shifts the scroll view 50 units on y.
            if (messageCount > 8)
            {
                messageList.MoveRelative(new Vector3(0, 50, 0));
            }
        }

        void sendMessage(GameObject button)
        {
            // Trims and censors the text, replacing filtered words with '*'. An empty result
            // returns early and leaves the input as typed. Otherwise the text is cut to its first
            // 50 characters, sent, and the input is cleared.
            string message = txtMessage.value.Trim();
            WordFilter.Instance.SourctText = message;
            message = WordFilter.Instance.Filter('*');
            if (message == string.Empty)
                return;

            
            if (message.Length > 50)
            {
                message = message.Substring(0, 50);
            }

            ChatManager.Instance.SendMessage(message, MessageType.PUBLIC);
            txtMessage.value = string.Empty;
        }
        
        /// <summary>
        /// 显示用户信息
        /// </summary>
        /// <param name="button"></param>
        void OnShowUserInfo(GameObject button)
        {
            // Row names hold the sender uid set in OnReciveChatMessage; int.Parse throws on any
            // other name.
            int uid = int.Parse(button.name);
           GameObject goWindow = ShowWindow("UserInfoWindow");
           goWindow.GetComponent<UserInfoWindow>().uid = uid;
        }
        /// <summary>
        /// 显示物品详情
        /// </summary>
        /// <param name="button"></param>
        void OnShowGoodsInfo(GameObject button)
        {
            // Reads the second goodsinfo part from the hidden id label and asks the server for it;
            // the reply arrives in OnReceiveServerData.
            int goodsid = int.Parse(button.transform.FindChild("id").GetComponent<UILabel>().text);
            CCMD30002 ccmd30002 = new CCMD30002();
            ccmd30002.gid = goodsid ;
            SendDataToServer( 30002, ccmd30002);
        }

        void OnReceiveServerData(int cmd, BaseCommand data)
        {
            // Handles only command 30002, turning the returned goods info into an EquipVO shown in
            // a view-only WeaponTip. This handler is attached only between OnStart and OnClose.
            switch (cmd)
            {
                    case 30002:
                    SCMD30002 scmd30002 = data as SCMD30002;

                    EquipVO equipVO= EquipManager.Instance.GetEquipByGoodsInfo(scmd30002.goodsInfo);

                    GameObject goWindow = ShowWindow("WeaponTip");
                    WeaponTip weaponTip = goWindow.GetComponent<WeaponTip>();
                    weaponTip.viewOnly = true ;
                    weaponTip.ShowTipMsg(equipVO, WeaponTip.TYPE_ONBODY );
                    break;       
            }
        }

        public override void OnClose(GameObject button)
        {
            //还回左右切换时间间隔
            homeInfoWindow.noticeIntavel = NetManager.Instance.NOTICE_TIME_INTVAL ;
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            ChatManager.Instance.OnReciveChatMessageDelegateEvent -= OnReciveChatMessage;
            base.OnClose(button);
        }
    }
}
