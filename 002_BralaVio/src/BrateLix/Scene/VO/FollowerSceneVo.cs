/*
 * Data for a pet or partner that follows a player in the scene: owner, ids, name, colour, growth
 * and quality grades, model name, and three standing distances that default to 350, 200 and 100.
 */

namespace BrateLix.Scene.VO
{
	public class FollowerSceneVo                                    //在场景中显示的跟随者对象
	{
		public int state;//跟随者类型 0宠物 1 伙伴
		public int playerId;//玩家ID
		public int id;//宠物ID
		public string name;//宠物名字
		public int colorType = 0; //0,1,2
		public int urlId;//对应DataCenter里的宠物ID
		public int petGrow;  //5级,4级,...,1级
		public int petQuality; //紫(4),蓝(3),绿(2),白(1)

		public string typeStr = string.Empty;   //模型名字没了后缀
		public int longDis = 350;                //站立与男人长距离
		public int shortDis = 200;              //站立与男人短距离
		public int beforeDis = 100;             //站立与男人最小距离
	}
}
