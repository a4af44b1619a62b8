namespace BrateLix.Scene.VO.BackPack
{
	// subtypes of the stackable materials (type 4, subtype 8..13; 10 is none of these)
	public enum MaterialSubType
	{
		MEDICINAL = 8,
		ROCK = 9,
		OTHER = 11,
		QUILITYSTONE = 12,
		SPORT = 13
	}
}
