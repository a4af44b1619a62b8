/*
 * Pairs an item id with a count, for use by storage.
 */
namespace BrateLix.Scene.VO
{
	public class GoodVO                      //物品vo,给仓库用
	{
		public int id; //物品ID
		public int count; //物品数量
	}
}
