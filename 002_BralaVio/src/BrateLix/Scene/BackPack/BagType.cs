/*
 * Bag ids sent to the server; GetBackPackGoods requests BackPack, value 4.
 */
namespace BrateLix.Scene.BackPack
{
	class BagType
	{
		public const ushort CurrEquipList = 1;
		public const ushort BackPack = 4;
		public const ushort WareHouse = 5; 
	}
}
