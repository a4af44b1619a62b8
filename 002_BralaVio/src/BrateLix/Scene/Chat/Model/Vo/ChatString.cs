/*
 * Plain record for one chat line: sender details, channel and system type, colour and receive
 * time. ChatMessageModel caches these.
 */
namespace BrateLix.Scene.Chat.Model.Vo
{
	public class ChatString
	{
		public int channelType;

		public int id;

		public string name;

		public int career;

		public int realm;

		public int sex;

		public int vip;

		public int state;

		public string content;

		public string color;

		public int systemType;

		public int type;

		public float recivTime;
	}
}
