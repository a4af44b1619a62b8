/*
 * A challenge rank and its award, both kept as unparsed strings.
 */
namespace BrateLix.Scene.VO.Challenge
{
	public class ChallengeRankAwardVO
	{
		public string rank = string.Empty;
		public string award = string.Empty;
	}
}
