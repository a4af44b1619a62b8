/*
 * Lazily created singleton that holds the player's arena state and sends arena requests through
 * SendDataToServer. GetArenaRank requests the ranking with CCMD49003, and FreshChallengeList sends
 * CCMD49006; neither sends a payload.
 */
using System.Collections.Generic;
using BrateLix.Scene.VO.Player;
using BrateLix.Net.Command;

using BrateLix.Scene.VO.Arena;

namespace BrateLix.Scene.Arena
{
	public class ArenaManager : BaseManager
	{
		private static ArenaManager _instance;
		public List<BrateLix.Scene.VO.Arena.ArenaRankAwardVO> arenaRankAwardList = new List<BrateLix.Scene.VO.Arena.ArenaRankAwardVO>();
		public List<BrateLix.Scene.VO.Friend.FriendVO> arenaRankList = new List<BrateLix.Scene.VO.Friend.FriendVO>();
		public int fightTime = 5;
		private int _currentSceneResId = 0;
		private PlayerBaseVo _playerBaseVO;
		private PlayerBaseVo _otherPlayerBaseVO;
		public int challenge_num = 0;
		public int challenge_time = 0;
		public int arena_rank = 0;
		public int freshTime = 0;
		public int arena_Id = 0;
		public int arena_result = 0;
		public bool isBack = false;

		public ArenaManager ()
		{
		}
		
		public static ArenaManager Instance {
			get { 
				if (_instance == null) {
					_instance = new ArenaManager ();
				}
				return _instance;
			}
		}
		
		public PlayerBaseVo OtherPlayerBaseVO {
			get {
				return _otherPlayerBaseVO;
			}
			set {
				_otherPlayerBaseVO = value;
			}
		}
		
		/// <summary>
		/// The SSCMD49003 reply reaches this switch but changes no state. Other command ids pass
		/// through with no effect.
		/// </summary>
		public override void OnReceiveServerData(int cmd, BaseCommand data)
		{
			switch(cmd)
			{
			case CommandID.SSCMD49003://返回竞技场排行榜
				break;
			}
		}
		
		public void GetArenaRank()
		{
			SendDataToServer(CommandID.CCMD49003);
		}
		
		public void FreshChallengeList()
		{
			SendDataToServer(CommandID.CCMD49006);
		}
	}
}
