/*
 * Plain NPC record with type and resource ids, level, realm, speed, unsigned position and icon,
 * name, extra info objects, hp and mp with their maxima, and a shop name.
 */
namespace BrateLix.Scene.VO
{
	public class NPCVo       // npcVo  之前都是monster类对象
	{
		public int id;        //id
		public int typeId;    //NPC类型ID
		public int resId; // 资源id
		public int level;  //等级
		public int realm;    //境界
		public float speed;   //速度
		public uint x;          //x轴位置
		public uint y;    //y轴位置
		public uint icon;
		public string name;
		public object[] otherInfos;  //其他信息
		public int hp; //血量
		public int maxHp; // 最大血量
		public int mp; // 魔法值
		public int maxMp; // 最大魔法值
		public string shopName; // 商店名称
	}

}
