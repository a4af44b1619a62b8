/*
 * A singleton that turns server chat batches into a bounded local history, forwards each new
 * message to one listener, and builds outgoing chat requests. Commands 15500 and 15501 both arrive
 * through OnReceiveServerData as SCMD15500 batches, and messages already held by id are skipped.
 */
using System;
using System.Collections.Generic;
using BrateLix.Scene.Chat.Model.Vo;
using BrateLix.Scene.Common;
using BrateLix.Net.Command;
using BrateLix.Scene.Chat;

namespace BrateLix.Scene.Chat
{
    public class ChatManager : BaseManager
    {
        /// <summary>
        /// The history drops its oldest entry once it holds more than this many messages.
        /// </summary>
        public static int MESSAGE_MAX_COUNT = 30;

        public List<ChatVo> messageList = new List<ChatVo>();

        private static ChatManager _instance;

        public static ChatManager Instance
        {
            get {
                if(_instance == null){
                    _instance = new ChatManager();
                }
                return _instance;
            }
        }


        private OnReciveChatMessage _onReciveChatMessageDelegateEvent;

        public OnReciveChatMessage OnReciveChatMessageDelegateEvent
        {
            get { return _onReciveChatMessageDelegateEvent; }
            set { _onReciveChatMessageDelegateEvent = value; }
        }

        public int lastMessageId;


        public override void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                //获取聊天信息接口
                case ProtocalConst.SCMD15500:
                case ProtocalConst.SCMD15501:
                    OnServerCallBack((SCMD15500)data);
                    break;
            }
        }

        /// <summary>
        /// Messages are recorded only while a listener is set; a batch that arrives with none is
        /// neither stored nor reported. The batch is walked from its last entry to its first, so
        /// lastMessageId ends as the id of the lowest-index new message.
        /// </summary>
        private void OnServerCallBack(SCMD15500 data)
        {
            if (_onReciveChatMessageDelegateEvent != null)
            {
                var len = data.messageList.Count - 1;
                for (int i = len; i > -1;i-- )
                {
                    var vo = data.messageList[i];
                    if (!FindChatVO(vo.id))
                    {
                        if (messageList.Count > MESSAGE_MAX_COUNT)
                        {
                            messageList.RemoveAt(0);
                        }
                        messageList.Add(vo);
                        lastMessageId = vo.id;
                        _onReciveChatMessageDelegateEvent(vo);
                    }
                }
            }
        }

        /// <summary>
        /// Linear search by id over the short history.
        /// </summary>
        private bool FindChatVO(int id)
        {
            foreach(ChatVo vo in messageList)
            {
                if(vo.id == id)
                {
                    return true;
                }
            }
            return false;
        }

        public void SendBetNotice(string message, string goodsInfo)
        {
            var cmd = new CCMD15501();
            cmd.type = 0;
            cmd.message = message;
            cmd.goodsInfo = goodsInfo;

            SendDataToServer(ProtocalConst.CCMD30006, cmd);
        }
    
        /// <summary>
        /// Sends with empty goods info.
        /// </summary>
        public void  SendMessage(string message,MessageType type)
        {
            SendMessage(message, String.Empty, type);
        }

        /// <summary>
        /// The message type is sent as its int value.
        /// </summary>
        public void SendMessage(string message, string goodsInfo, MessageType type)
        {
            var cmd = new CCMD15501();
            cmd.type = (int)type;
            cmd.message = message;
            cmd.goodsInfo = goodsInfo;
            SendDataToServer(ProtocalConst.CCMD15501, cmd);
        }
    }
}
