namespace BrateLix.Scene.VO.BackPack
{
	// goods type codes of goodsBasic.txt
	public enum EquipType
	{
		WEAPON = 1,
		DEF_EQUIP = 2,
		PART = 3,
		MATERIAL = 4,
		FASHION = 5,
		RING = 6,
		WING = 7,
		CORNER = 8
	}
}
