// Challenge reply (game server, 59001 info, 59003 result; "challengeInfo" also comes with the login reply). Reply keys, each optional: "score" (of the fight just submitted), "challengeInfo": {wave, score, rank, sum_times, left_times, total_times, last_time (seconds to the next restored try)}, "challengeRank": [{player_id, nickname, wave}], "challengeRankAward": [{rank, award}], "challengeTask": [{id, task_id, award, num, total_num, state}].
using System.Collections.Generic;
using LitJson;
using BrateLix.Scene.Task;
using BrateLix.Scene.VO.Challenge;

namespace BrateLix.Net.Command
{
    /// <summary>
    /// Challenge reply. score, challengeInfo and the three lists are each optional, so different
    /// replies fill different parts. Fields a reply does not carry stay 0, null or empty.
    /// </summary>
    public class SCMD59001 : BaseCommand
    {
        public int score;
        public PlayerChallengeInfoVO playerChallengeInfoVO;
        public List<ChallengeRankVO> challengeRankList = new List<ChallengeRankVO>();
        public List<ChallengeRankAwardVO> challengeRankAwardList = new List<ChallengeRankAwardVO>();
        public List<TaskVO> challengeTaskList = new List<TaskVO>();

        public override void PaseData(JsonData data)
        {
            if (data.Keys.Contains("score"))
            {
                score = ReadInt(data["score"]);
            }
            // playerChallengeInfoVO is created only when "challengeInfo" is sent, so it stays null
            // otherwise and must be checked before use. Inside it, all seven keys are read without
            // checks.
            if (data.Keys.Contains("challengeInfo"))
            {
                JsonData info = data["challengeInfo"];
                playerChallengeInfoVO = new PlayerChallengeInfoVO();
                playerChallengeInfoVO.wave = ReadInt(info["wave"]);
                playerChallengeInfoVO.score = ReadInt(info["score"]);
                playerChallengeInfoVO.rank = ReadInt(info["rank"]);
                playerChallengeInfoVO.sum_times = ReadInt(info["sum_times"]);
                playerChallengeInfoVO.left_times = ReadInt(info["left_times"]);
                playerChallengeInfoVO.total_times = ReadInt(info["total_times"]);
                // last_time is stored as the raw count of seconds; it is not converted to a point
                // in time.
                playerChallengeInfoVO.last_time = ReadInt(info["last_time"]);
            }
            // ReadList gives null for an unusable value. The loop tests list before Count, so a
            // missing list just skips the loop.
            JsonData list = ReadList(data, "challengeRank");
            for (int i = 0; list != null && i < list.Count; i++)
            {
                ChallengeRankVO vo = new ChallengeRankVO();
                vo.player_id = ReadInt(list[i]["player_id"]);
                vo.nickname = ReadString(list[i]["nickname"]);
                vo.wave = ReadInt(list[i]["wave"]);
                challengeRankList.Add(vo);
            }
            // list is reassigned before each loop, so a null from one key never carries into the
            // next.
            list = ReadList(data, "challengeRankAward");
            for (int i = 0; list != null && i < list.Count; i++)
            {
                ChallengeRankAwardVO vo = new ChallengeRankAwardVO();
                vo.rank = ReadString(list[i]["rank"]);
                vo.award = ReadString(list[i]["award"]);
                challengeRankAwardList.Add(vo);
            }
            list = ReadList(data, "challengeTask");
            for (int i = 0; list != null && i < list.Count; i++)
            {
                // Challenge tasks are built as TaskVO; award is kept as a string, and num and
                // total_num as plain ints.
                TaskVO vo = new TaskVO();
                vo.id = ReadInt(list[i]["id"]);
                vo.task_id = ReadInt(list[i]["task_id"]);
                vo.award = ReadString(list[i]["award"]);
                vo.num = ReadInt(list[i]["num"]);
                vo.total_num = ReadInt(list[i]["total_num"]);
                vo.state = ReadInt(list[i]["state"]);
                challengeTaskList.Add(vo);
            }
        }

        /// <summary>
        /// Returns the value only if the key is present, not null and an array; otherwise it
        /// returns null, which the loops above treat as an empty list.
        /// </summary>
        private JsonData ReadList(JsonData data, string key)
        {
            return data.Keys.Contains(key) && data[key] != null && data[key].IsArray ? data[key] : null;
        }
    }
}
