/*
 * An arena rank and its award, both kept as unparsed strings.
 */
namespace BrateLix.Scene.VO.Arena
{
	public class ArenaRankAwardVO
	{
		public string rank = string.Empty;
		public string award = string.Empty;
	}
}
