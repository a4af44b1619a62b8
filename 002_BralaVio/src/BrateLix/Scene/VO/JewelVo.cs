/*
 * A crystal or gem placed in the scene, with its item id, x and y position, and type.
 */
namespace BrateLix.Scene.VO
{
	public class JewelVo   //场景上的水晶宝石
	{
		public int id;      //物品id
		public int x;       //x
		public int y;       //y
		public int type;     //1水晶 2宝石
	}
}
