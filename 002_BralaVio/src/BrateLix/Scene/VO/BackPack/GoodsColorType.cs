/*
 * Goods color grades, numbered one (white) to five (gold).
 */
namespace BrateLix.Scene.VO.BackPack
{
	public enum GoodsColorType
	{
		WHITE = 1,
		GREEN = 2,
		BLUE = 3,
		PURPLE = 4,
		GOLD = 5
	}
}
