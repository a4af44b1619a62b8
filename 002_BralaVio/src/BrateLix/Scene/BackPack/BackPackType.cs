/*
 * Category codes with All as 0; these are static fields, not const, so they can be reassigned.
 */
namespace BrateLix.Scene.BackPack
{
	public class BackPackType
	{
		public static int All = 0;
		public static int ZhuangBei = 1;
		public static int DaoJu = 2;
		public static int RenWu = 3;
		public static int QiTa = 4;
	}
}
