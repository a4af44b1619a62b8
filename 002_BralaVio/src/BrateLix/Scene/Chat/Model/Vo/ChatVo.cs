/*
 * Plain record of a chat entry: sender, type, content, time and goods info.
 */
namespace BrateLix.Scene.Chat.Model.Vo
{
	public class ChatVo
	{
		public int id;

		public int uid;

		public int vip;

		public string nickname;

		public int type;

		public string content;

		public int time;

		public string goodsinfo;
	}
}
