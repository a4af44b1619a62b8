// Notice/chat reply (game server, 15500 and 15501). Reply keys: "messages": [{id, uid, vip, nickname, type, content, goodsinfo}], newest first; friend applies go in BaseCommand's "friend_apply".
using System.Collections.Generic;
using LitJson;
using BrateLix.Scene.Chat.Model.Vo;

namespace BrateLix.Net.Command
{
    /// <summary>
    /// Chat/notice reply. messageList keeps the server's order, so index 0 holds the newest
    /// message.
    /// </summary>
    public class SCMD15500 : BaseCommand
    {
        public List<ChatVo> messageList = new List<ChatVo>();

        public override void PaseData(JsonData data)
        {
            // A missing, null or non-array "messages" leaves messageList as it was; the list is
            // only ever appended to.
            if (!data.Keys.Contains("messages") || data["messages"] == null || !data["messages"].IsArray)
            {
                return;
            }
            JsonData messages = data["messages"];
            for (int i = 0; i < messages.Count; i++)
            {
                // Each element must carry all seven keys, which are read without checks; goodsinfo
                // is kept as a string, not parsed into goods.
                ChatVo vo = new ChatVo();
                vo.id = ReadInt(messages[i]["id"]);
                vo.uid = ReadInt(messages[i]["uid"]);
                vo.vip = ReadInt(messages[i]["vip"]);
                vo.nickname = ReadString(messages[i]["nickname"]);
                vo.type = ReadInt(messages[i]["type"]);
                vo.content = ReadString(messages[i]["content"]);
                vo.goodsinfo = ReadString(messages[i]["goodsinfo"]);
                messageList.Add(vo);
            }
        }
    }
}
