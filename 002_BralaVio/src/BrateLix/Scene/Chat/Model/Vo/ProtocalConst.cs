// Command numbers of the chat requests and replies.
namespace BrateLix.Scene.Chat.Model.Vo
{
	public class ProtocalConst
	{
		public const int CCMD15501 = 15501;
		public const int CCMD30006 = 30006;
		public const int SCMD15500 = 15500;
		public const int SCMD15501 = 15501;
	}
}
