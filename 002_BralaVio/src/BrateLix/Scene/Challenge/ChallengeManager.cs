/*
 * Holds the player's fatigue challenge ranking, rank rewards, status and tasks, filled from server
 * command SCMD59001. Other code reads the data directly through the public fields. The instance is
 * created on first access.
 */
using System.Collections.Generic;
using BrateLix.Scene.VO.Challenge;
using BrateLix.Net.Command;
using BrateLix.Scene.Task;
namespace BrateLix.Scene.Challenge
{
    public class ChallengeManager : BaseManager
    {
        private static ChallengeManager _instance;
        public List<ChallengeRankVO> challengeRankList = new List<ChallengeRankVO>();
        public List<ChallengeRankAwardVO> challengeRankAwardList = new List<ChallengeRankAwardVO>();
        public PlayerChallengeInfoVO playerChallengeInfoVO = new PlayerChallengeInfoVO();
        public List<TaskVO> challengeTaskList = new List<TaskVO>();
        public bool isBack;
        public static ChallengeManager Instance
        {
            get
            {
                if (_instance==null)
                {
                    _instance = new ChallengeManager();
                }
                return _instance; 
            }
        }
        /// <summary>
        /// 更新疲劳挑战信息
        /// </summary>
        /// <param name="data"></param>
        public void UpdateChallengeInfo(SCMD59001 data)
        {
            // Each part is replaced only when the server sent it, so an empty list or null info
            // keeps what was stored before. The stored lists are the message's own list objects,
            // not copies.
            if (data.challengeRankList.Count>0)
            {
                this.challengeRankList = data.challengeRankList;
            }
            if (data.challengeRankAwardList.Count > 0)
            {
                this.challengeRankAwardList = data.challengeRankAwardList;
            }
            if (data.playerChallengeInfoVO!=null)
            {
                this.playerChallengeInfoVO = data.playerChallengeInfoVO;
            }
            if (data.challengeTaskList.Count > 0)
            {
                this.challengeTaskList = data.challengeTaskList;
            }
        }
    }
}
