/*
 * Location codes; BackPack 4 and Equiping 1 equal BagType's BackPack and CurrEquipList.
 */
namespace BrateLix.Scene.BackPack
{
	public class GoodsLocation
	{
		public static int Parting = 0;
		public static int BackPack = 4;
		public static int Equiping = 1;
	}
} 
