// Arena reply (game server, 49003 info, 49006 new opponents, 49007 restored count). Reply keys, each optional: "arena_rank", "arena_score", "honour", "fight_time", "fresh_time" (seconds), "challenge" (opponents), "rank" (ranking), "fight" (fight records): [{id, player_id, nickname, sex, level, arena_score, state, win}], "rankaward": [{rank, award}]; the challenge count in BaseCommand's "challenge_num"/"challenge_time".
using System.Collections.Generic;
using LitJson;
using BrateLix.Scene.VO.Arena;
using BrateLix.Scene.VO.Friend;

namespace BrateLix.Net.Command
{
    /// <summary>
    /// Arena reply shared by the info, new-opponent and restored-count replies. Every key is
    /// optional, so each reply fills only what it carries; the rest stay 0 or an empty list.
    /// </summary>
    public class SCMD49003 : BaseCommand
    {
        public int arena_rank;
        public int arena_score;
        public int honour;
        public int fightTime;
        public int freshTime;
        public List<FriendVO> challengeList = new List<FriendVO>();
        public List<FriendVO> rankList = new List<FriendVO>();
        public List<FriendVO> fightList = new List<FriendVO>();
        public List<ArenaRankAwardVO> areanRankAwardList = new List<ArenaRankAwardVO>();

        public override void PaseData(JsonData data)
        {
            // ReadKey turns an absent key into 0, so a reply with only "honour" leaves the other
            // four at 0. fight_time and fresh_time stay raw second counts; unlike flight_time in
            // SCMD15600, they are not converted to a time.
            arena_rank = ReadKey(data, "arena_rank");
            arena_score = ReadKey(data, "arena_score");
            honour = ReadKey(data, "honour");
            fightTime = ReadKey(data, "fight_time");
            freshTime = ReadKey(data, "fresh_time");
            // The three player lists share one parser and one row shape. Opponents, ranking and
            // fight records all become FriendVO with id and win filled.
            PaseUserList(data, "challenge", challengeList);
            PaseUserList(data, "rank", rankList);
            PaseUserList(data, "fight", fightList);
            // rank and award are stored as strings, and rows are appended in server order.
            if (data.Keys.Contains("rankaward") && data["rankaward"] != null && data["rankaward"].IsArray)
            {
                for (int i = 0; i < data["rankaward"].Count; i++)
                {
                    ArenaRankAwardVO vo = new ArenaRankAwardVO();
                    vo.rank = ReadString(data["rankaward"][i]["rank"]);
                    vo.award = ReadString(data["rankaward"][i]["award"]);
                    areanRankAwardList.Add(vo);
                }
            }
        }

        /// <summary>
        /// Returns 0 for an absent key; a present key is always passed to ReadInt.
        /// </summary>
        private int ReadKey(JsonData data, string key)
        {
            return data.Keys.Contains(key) ? ReadInt(data[key]) : 0;
        }

        /// <summary>
        /// Appends one FriendVO per array element; a missing, null or non-array value leaves the
        /// list untouched. Each element must carry all eight keys, which are read without checks.
        /// </summary>
        private void PaseUserList(JsonData data, string key, List<FriendVO> list)
        {
            if (!data.Keys.Contains(key) || data[key] == null || !data[key].IsArray)
            {
                return;
            }
            for (int i = 0; i < data[key].Count; i++)
            {
                JsonData user = data[key][i];
                FriendVO vo = new FriendVO();
                vo.id = ReadInt(user["id"]);
                vo.player_id = ReadInt(user["player_id"]);
                vo.nickname = ReadString(user["nickname"]);
                vo.sex = ReadInt(user["sex"]);
                vo.level = ReadInt(user["level"]);
                vo.arena_score = ReadInt(user["arena_score"]);
                vo.state = ReadInt(user["state"]);
                vo.win = ReadInt(user["win"]);
                list.Add(vo);
            }
        }
    }
}
