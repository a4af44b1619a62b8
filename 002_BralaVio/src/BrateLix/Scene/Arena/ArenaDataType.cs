/*
 * Integer codes that tell apart the challenge, hall-of-fame and spectate ranking lists.
 */
namespace BrateLix.Scene.Arena
{
	public class ArenaDataType
	{
		public const int CHALLENGE_LIST = 0;  //挑战排行榜
		public const int RANK_LIST = 1;  //名人堂排行榜
		public const int FIGHT_LIST = 2;  //围观排行榜
	}
}
