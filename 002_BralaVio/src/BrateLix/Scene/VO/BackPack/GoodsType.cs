/*
 * Goods type codes: GUN 1 and CLOTH 5 share their values with EquipType WEAPON and FASHION.
 */
namespace BrateLix.Scene.VO.BackPack
{
	public class GoodsType
	{
		public const int GUN = 1;
		public const int CLOTH = 5;
	}
}
