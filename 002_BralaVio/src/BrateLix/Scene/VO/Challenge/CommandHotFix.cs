// Command numbers of the challenge info and challenge start.
namespace BrateLix.Scene.VO.Challenge
{
	public class CommandHotFix
	{
		public const int CMD59001 = 59001;
		public const int CMD59004 = 59004;
	}
}
