/*
 * Notice record holding an id, a personal or server-wide type, the text content and a goods info
 * string.
 */
namespace BrateLix.Scene.VO.Notice
{
	public class NoticeVO
	{
		public int id;
		public int type; //1为个人公告，2为全服公告
		public string content;
		public string goodsinfo;
	}
}
