// Command numbers the windows send: daily check-in and claiming a drop by its code.
namespace BralaVio.FightCorpse.HUD.Windows
{
	public class UIProtocol
	{
		public const int PROTOCOL_DIALY_CHECKIN = 61000;
		public const int PROTOCOL_GETGOODS = 30005;
	}
}
