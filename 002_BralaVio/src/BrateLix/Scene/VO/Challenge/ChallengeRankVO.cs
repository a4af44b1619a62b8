/*
 * One row of the challenge ranking: the player, their nickname and the wave they reached.
 */
namespace BrateLix.Scene.VO.Challenge
{
	public class ChallengeRankVO
	{
		public int player_id;
		public string nickname = string.Empty;
		public int wave;
	}
}
