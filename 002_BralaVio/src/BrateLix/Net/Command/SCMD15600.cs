// Friend reply (game server, 15600-15605). Reply keys: "type" (0 friends, 1 search, 2 apply, 3 recommended), "list": [{player_id, nickname, sex, level, arena_score, state, flight_time (seconds, 0 = none)}]; friends and applies also in BaseCommand's "friend"/"friend_apply".
using System;
using System.Collections.Generic;
using LitJson;
using BrateLix.Scene.VO.Friend;

namespace BrateLix.Net.Command
{
    /// <summary>
    /// Friend-list reply. type tells which list userList holds, and it stays 0 (the friends value)
    /// when "type" is absent.
    /// </summary>
    public class SCMD15600 : BaseCommand
    {
        public int type;
        public List<FriendVO> userList = new List<FriendVO>();

        public override void PaseData(JsonData data)
        {
            if (data.Keys.Contains("type"))
            {
                type = ReadInt(data["type"]);
            }
            // type is read before this check, so a reply with "type" but no array "list" still
            // sets type and leaves userList empty.
            if (!data.Keys.Contains("list") || data["list"] == null || !data["list"].IsArray)
            {
                return;
            }
            JsonData list = data["list"];
            for (int i = 0; i < list.Count; i++)
            {
                FriendVO vo = new FriendVO();
                vo.player_id = ReadInt(list[i]["player_id"]);
                vo.nickname = ReadString(list[i]["nickname"]);
                vo.sex = ReadInt(list[i]["sex"]);
                vo.level = ReadInt(list[i]["level"]);
                vo.arena_score = ReadInt(list[i]["arena_score"]);
                vo.state = ReadInt(list[i]["state"]);
                // flight_time arrives as a count of seconds and becomes a local deadline at parse
                // time: 120 becomes now plus 2 minutes. A value of 0 or less becomes now minus 25
                // hours, a moment already past. The deadline therefore depends on when PaseData
                // runs.
                int flightTime = ReadInt(list[i]["flight_time"]);
                vo.flight_time = flightTime > 0 ? DateTime.Now.AddSeconds(flightTime) : DateTime.Now.AddHours(-25);
                userList.Add(vo);
            }
        }
    }
}
